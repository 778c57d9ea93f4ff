/*
 * Sets the orthographic size of every listed camera so the visible world area fits a min/max
 * design rectangle chosen by screen orientation. FindSize takes the real screen size while
 * playing, or testSize in the editor, and works out the world size to show. SizeCameras turns that
 * height into a half-height times scale, and zoom multiplies the result. Awake sizes the cameras
 * once, and Update sizes them again whenever the screen dimensions change.
 */
using UnityEngine;
 
public class CameraSizer : MonoBehaviour
{
		public static CameraSizer instance;
		public Camera[] cameras;
		public Vector2 testSize = new Vector2(640,960);
		public Vector2 minSizeLandscape;
		public Vector2 maxSizeLandscape;
		public Vector2 minSizePortrait;
		public Vector2 maxSizePortrait;
		public float scale = 1;

		private float _zoom=1;

		/// <summary>
		/// Setting zoom rescales the cameras at once, using the orthoSize from the last SizeCameras
		/// call; 2 shows twice the world height.
		/// </summary>
		public float zoom
		{
			get{return _zoom;}
			set
			{
				_zoom = value;
				for(int wc=0;wc<cameras.Length;wc++)
					cameras[wc].orthographicSize = orthoSize*zoom;
			}
		}

		private int prevScreenWidth;
		private int prevScreenHeight;

		private float orthoSize;

		void OnDrawGizmos()
		{
			// Only the portrait bounds are drawn, in green, with the currently chosen size in red.
			DrawRect(minSizePortrait,new Color(0,8,0,1));
			DrawRect(maxSizePortrait,new Color(0,1,0,1));
			DrawRect(FindSize(),Color.red);
		}

		void DrawRect(Vector2 size,Color c)
		{
			Gizmos.color = c;
			size = size/2;
			// Corners are multiplied by scale and mapped through this transform, so the rectangle
			// is centred on this object.
			Gizmos.DrawLine(transform.TransformPoint(new Vector3(-size.x,size.y)*scale),transform.TransformPoint(new Vector3(size.x,size.y)*scale));
			Gizmos.DrawLine(transform.TransformPoint(new Vector3(-size.x,-size.y)*scale),transform.TransformPoint(new Vector3(size.x,-size.y)*scale));
			Gizmos.DrawLine(transform.TransformPoint(new Vector3(-size.x,size.y)*scale),transform.TransformPoint(new Vector3(-size.x,-size.y)*scale));
			Gizmos.DrawLine(transform.TransformPoint(new Vector3(size.x,size.y)*scale),transform.TransformPoint(new Vector3(size.x,-size.y)*scale));
		}

		Vector2 FindSize()
		{
			Vector2 size;
			if(Application.isPlaying)
			{
				size = new Vector2(Screen.width,Screen.height);
			}
			else
			{
				size = testSize;
			}
			// Orientation is decided by width < height, so a square screen uses the landscape
			// bounds.
			if(size.x<size.y)
			{
				return FindSize(minSizePortrait,maxSizePortrait);
			}
			return FindSize(minSizeLandscape,maxSizeLandscape);
		}

		Vector2 FindSize(Vector2 min,Vector2 max)
		{
			Vector2 size;
			if(Application.isPlaying)
			{
				size = new Vector2(Screen.width,Screen.height);
			}
			else
			{
				size = testSize;
			}

			Vector2 minSize;
			// Fits the screen aspect to min height first; if that width falls short of min.x, fits
			// to min width instead. Example: screen 1080x1920 with min 640x960 gives 540x960,
			// which is too narrow, so it becomes 640x1137.8.
			minSize = new Vector2(size.x*(min.y/size.y),min.y);
			if(minSize.x<min.x)
			{
				minSize = new Vector2(min.x,size.y*(min.x/size.x));
			}

      Vector2 finalSize = minSize;
			// The screen's own pixel size is halved until it fits inside max, giving a
			// power-of-two pixel scale. If the result then undershoots min, minSize is used
			// instead.
			if(finalSize.y<size.y) //Si el tamaño no cubre toda la pantalla...
			{
				float mult = 1;
				while(true)
				{
					finalSize.x = size.x*mult;
					finalSize.y = size.y*mult;
					if(finalSize.x>max.x || finalSize.y>max.y)
					{
						mult = mult/2f;
					}
					else
					{
						if(finalSize.x<min.x || finalSize.y<min.y)
						{
							finalSize = minSize;
						}
						break;
					}
				}
			}
			else if(finalSize.y>size.y) //Si el tamaño es demasiado grande...
			{
				float mult = 1;
				while(true)
				{
					finalSize.x = size.x*mult;
					finalSize.y = size.y*mult;
					if(finalSize.x<min.x || finalSize.y<min.y)
					{
						mult = mult*2f;
					}
					else
					{
						if(finalSize.x>max.x || finalSize.y>max.y)
						{
							finalSize = minSize;
						}
						break;
					}
				}
			}
			return finalSize;
		}

    void Awake()
		{
			instance = this;
			SizeCameras();
			prevScreenWidth = Screen.width;
			prevScreenHeight = Screen.height;
		}

		void SizeCameras()
		{
			Vector2 u = FindSize();
			// Orthographic size is half the view height, rounded to four decimals: 568.88889
			// becomes 568.8889.
			orthoSize = u.y/2*scale;
			orthoSize = Mathf.Round(orthoSize*10000f)/10000f;
			for(int wc=0;wc<cameras.Length;wc++)
				cameras[wc].orthographicSize = orthoSize*zoom;
		}

    void Update()
		{
			if(prevScreenWidth!=Screen.width || prevScreenHeight!=Screen.height)
			{
				SizeCameras();
				prevScreenWidth = Screen.width;
				prevScreenHeight = Screen.height;
			}
		}
}
