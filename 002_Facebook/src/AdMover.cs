/*
 * Each frame sets this object's local y to yWithBanner or yWithoutBanner, following
 * MenuManager.adVisible, and keeps x and z.
 */
using UnityEngine;
 
public class AdMover : BaseClass
{
		public float yWithBanner=0;
		public float yWithoutBanner;

		void Start()
		{

		}

		void Update()
		{
			Vector3 pos = tc.localPosition;
			if(MenuManager.adVisible)
				pos.y = yWithBanner;
			else
				pos.y = yWithoutBanner;
			tc.localPosition = pos;
		}
}
