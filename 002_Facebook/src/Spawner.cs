/*
 * Pools clones of a Spawnable prototype. Setup, called from Awake or earlier, builds amount
 * retired clones only once. Spawn hands out the last pooled clone, or instantiates a new one when
 * the pool is empty, and Retire puts an object back.
 */
using UnityEngine;
using System.Collections.Generic;
 
public class Spawner : BaseClass
{
		public Spawnable original;
		public bool initialized;

		public int amount=50;
		public List<Spawnable> list = new List<Spawnable>();

		void Awake()
		{
			Setup();
		}

		public void Setup()
		{
			if(original==null)return;
			if(initialized)return;

			original.spawner=this;
			// The prototype is deactivated and parented under this spawner, and it is never handed
			// out itself.
			original.gc.SetActive(false);

			original.tc.parent = tc;

			//fill the list

			for(int wc=0;wc<amount;wc++)
			{
				Spawnable clone;
				clone = (Spawnable)Instantiate(original);
				clone.SetupInstance();
				clone.Retire();
				list.Add(clone);
			}

			initialized=true;
		}

		public Spawnable Spawn()
		{
			return Spawn<Spawnable>();
		}

		/// <summary>
		/// Takes from the end of the list so removal needs no shifting; the cast throws if a pooled
		/// object is not a T.
		/// </summary>
		public T Spawn<T>() where T:Spawnable
		{
			T o;
			int cnt = list.Count;
			if(cnt>0)
			{
				o = (T)list[cnt-1];
				list.RemoveAt(cnt-1);
			}
			else
			{
				// An object created here joins the pool only once Retire is called on it.
				Debug.LogWarning("INSTANTIATING "+original.name);
				o = (T)Instantiate(original);
				o.SetupInstance();
			}
			o.Init();

			return o;
		}

		public void Retire(Spawnable o)
		{
			o.Retire();
			list.Add(o);
		}
}
