/*
 * Pins this object to an edge or corner of a camera's screen on each LateUpdate. It turns the
 * chosen screen point plus an eased pixel offset into world space and keeps the object's own z.
 * OnEnable runs the placement at once, so the object is already in place before the next frame.
 */
using UnityEngine;
 
public class Anchor : BaseClass
{
		public enum Position
		{
			TOP,LEFT,BOTTOM,RIGHT,TOP_LEFT,TOP_RIGHT,BOTTOM_LEFT,BOTTOM_RIGHT
		};
		public Position position;
		public Vector3 offset;
		public Vector3 offsetTo;
		public Camera cam;

		void Start()
		{
			if(cam==null)
				cam = Camera.main;
		}

		void OnEnable()
		{
			if(cam==null)
				cam = Camera.main;
			LateUpdate();
		}
 
		public void LateUpdate()
		{
			// Moves offset toward offsetTo by a fraction of the gap each frame, so changing
			// offsetTo animates the anchor; at 60 fps each step covers one sixth of the remaining
			// gap.
			offset = Vector3.Lerp(offset,offsetTo,Time.deltaTime*10);

			Vector2 point = Vector2.zero;
			if(position==Position.TOP || position==Position.TOP_LEFT || position==Position.TOP_RIGHT)
				point.y = Screen.height;
			if(position==Position.LEFT || position==Position.RIGHT)
				point.y = Screen.height/2f;
			if(position==Position.BOTTOM || position==Position.BOTTOM_LEFT || position==Position.BOTTOM_RIGHT)
				point.y = 0;

			// Example: TOP_RIGHT on a 640x960 screen gives point (640,960), and LEFT gives
			// (0,480).
			if(position==Position.LEFT || position==Position.TOP_LEFT || position==Position.BOTTOM_LEFT)
				point.x = 0;
			if(position==Position.RIGHT || position==Position.TOP_RIGHT || position==Position.BOTTOM_RIGHT)
				point.x = Screen.width;
			if(position==Position.TOP || position==Position.BOTTOM)
				point.x = Screen.width/2f;

			// The Vector2 cast drops offset.z, and the z that ScreenToWorldPoint returns is
			// replaced on the next line.
			Vector3 posGo = cam.ScreenToWorldPoint(point+(Vector2)offset);
			posGo.z = tc.position.z;
			tc.position = posGo-(CameraRumble.instance==null ? Vector3.zero : CameraRumble.instance.tc.position);
		}
}
