// Stand-in for the Unity engine's built-in components, held as data: Camera (orthographic), renderers, sprites,
// textures (StbImageSharp decodes, StbImageWriteSharp encodes), text, particles, colliders, Animator, AudioSource.
using System.IO;
using StbImageSharp;
using StbImageWriteSharp;

namespace UnityEngine
{
	public enum FilterMode { Point, Bilinear }

	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
		public Color backgroundColor = Color.black;

		/// <summary>
		/// Takes the first enabled camera on an active object, without the MainCamera tag check
		/// that Unity makes.
		/// </summary>
		public static Camera main
		{
			get
			{
				foreach(GameObject go in Engine.objects)
				{
					Camera c = go.GetComponent<Camera>();
					if(c != null && c.enabled && go.activeInHierarchy) return c;
				}
				return null;
			}
		}

		float unitsPerPixel { get { return 2 * orthographicSize / Screen.height; } }

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x - Screen.width / 2f) * unitsPerPixel, c.y + (p.y - Screen.height / 2f) * unitsPerPixel, c.z + p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3((p.x - c.x) / unitsPerPixel + Screen.width / 2f, (p.y - c.y) / unitsPerPixel + Screen.height / 2f, p.z - c.z);
		}
	}

	public class Material { }

	public class Font
	{
		public Material material = new Material();
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material;
		public string sortingLayerName = "Default";
		public int sortingOrder;
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class MeshRenderer : Renderer { }
	public class MeshFilter : Component { }
	public class Rigidbody2D : Component { }

	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
		public Font font;
		public float characterSize = 1;
	}

	public class ParticleSystem : Component
	{
		public Color startColor = Color.white;
	}

	public class Collider2D : Behaviour { }

	public class BoxCollider2D : Collider2D
	{
		public Vector2 center;
		public Vector2 size = new Vector2(1, 1);
	}

	public class Animator : Behaviour
	{
		public float speed = 1;
		/// <summary>
		/// Does nothing here, while Unity's Animator switches to the state with that hash.
		/// </summary>
		public void Play(int stateNameHash) { }
		public static int StringToHash(string name)
		{
			int h = 0;
			foreach(char c in name) h = h * 31 + c;
			return h;
		}
	}

	public class AudioSource : Behaviour
	{
		public float volume = 1;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// isPlaying stays true until Stop because no clip plays, while in Unity it turns false
		/// when the clip ends.
		/// </summary>
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class Sprite : Object
	{
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return new Sprite { name = texture.name };
		}
	}

	public class Texture2D : Object
	{
		internal byte[] rgba;
		public int width { get; private set; }
		public int height { get; private set; }
		public FilterMode filterMode = FilterMode.Bilinear;

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
			rgba = new byte[width * height * 4];
		}

		internal static Texture2D Decode(byte[] data)
		{
			ImageResult image = ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
			return new Texture2D(image.Width, image.Height) { rgba = image.Data };
		}

		public byte[] EncodeToPNG()
		{
			var stream = new MemoryStream();
			new ImageWriter().WritePng(rgba, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream);
			return stream.ToArray();
		}
	}
}
