/*
 * Keeps one persistent palette that eases toward an entry of colors picked by score. It moves to
 * the next entry every 10 points and wraps around at the end; ColorFollower reads current.
 */
using UnityEngine;
using System;
 
public class ColorManager : BaseClass
{
		public static ColorManager instance;

		public int index;

		[Serializable]
		public class Colors
		{
			public Color colorLeft=Color.white;
			public Color colorRight=Color.gray;
			public Color colorCenter=Color.black;
		}
		public Colors[] colors;
		public Colors current;

		void Start()
		{
			// The first instance survives scene loads, and any later copy destroys its own object.
			if(instance==null)
			{
				instance = this;
				DontDestroyOnLoad(gc);
			}
			else
			{
				Destroy(gc);
			}
		}

		void Update()
		{
			// Example: a score of 37 with 3 entries gives index 3, which wraps to 0.
			index = (int)Mathf.Floor(Game.instance.score/10f);
			index = index%colors.Length;
			Color l = colors[index].colorLeft,r = colors[index].colorRight,c = colors[index].colorCenter;
			// Each channel moves toward its target by Game.deltaTime*2 of the remaining gap per
			// frame.
			current.colorLeft = Color.Lerp(current.colorLeft,l,Game.deltaTime*2);
			current.colorRight = Color.Lerp(current.colorRight,r,Game.deltaTime*2);
			current.colorCenter = Color.Lerp(current.colorCenter,c,Game.deltaTime*2);
		}
}
