/*
 * Tints this object's button, sprite, text, camera background and particles each frame with colors
 * mixed from ColorManager's current palette. ColorInfo starts from black and lerps toward the
 * left, right and center colors in turn, then toward white and black, then sets alpha.
 */
using UnityEngine;
using System;
 
public class ColorFollower : BaseClass
{
		[Serializable]
		public class ColorInfo
		{
			public float alpha=1;
			public float left;
			public float right;
			public float center;
			public float white;
			public float black;
			public bool multiplySelf;
			public Color color
			{
				get
				{
					Color wColor=Color.black;
					wColor = Color.Lerp(wColor,ColorManager.instance.current.colorLeft,left);
					wColor = Color.Lerp(wColor,ColorManager.instance.current.colorRight,right);
					wColor = Color.Lerp(wColor,ColorManager.instance.current.colorCenter,center);
					if(multiplySelf)
					{
						// multiplySelf averages the color with its square, which darkens midtones:
						// a channel at 0.5 becomes 0.375.
						wColor = Color.Lerp(wColor*wColor,wColor,0.5f);
					}
					wColor = Color.Lerp(wColor,Color.white,white);
					wColor = Color.Lerp(wColor,Color.black,black);
					wColor.a = alpha;
					return wColor;
				}
			}
		}

		public ColorInfo color;
		public ColorInfo colorOver;

		void Update()
		{
			// With a button, both of its state colors are refreshed and the sprite follows the
			// hover state; without one, the sprite takes the normal color.
			if(btn!=null)
			{
				btn.normalColor = color.color;
				btn.overColor = colorOver.color;
				if(btn.isOver)
					sc.color = colorOver.color;
				else
					sc.color = color.color;
			}
			else if(sc!=null)sc.color = color.color;
			if(txt!=null)txt.color = color.color;
			if(cam!=null)cam.backgroundColor = color.color;
			if(pc!=null)pc.startColor = color.color;
		}
}
