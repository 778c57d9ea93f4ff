/*
 * Runs scene components one at a time on the engine and checks what they do to transforms, text,
 * colours, sound and the log. Each test builds its objects with Add, which keeps the object
 * inactive while the setup lambda fills the component's fields, so the component wakes with those
 * fields already set, as it would from a scene. A test then advances time with EngineHost.Step or
 * Run, or calls a lifecycle method directly, before it asserts. xUnit builds a new instance of the
 * class for every test, so the constructor's World.Reset runs before each one.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The components that a scene places, each run on the engine as Unity would run it.</summary>
public class ComponentTests
{
	public ComponentTests() { World.Reset(); }

	/// <summary>A component whose fields are set before its object wakes, as a scene sets them.</summary>
	static T Add<T>(string name, Action<T> setup = null, GameObject go = null) where T : Component
	{
		go = go ?? new GameObject(name);
		// The object's active state is saved and then cleared, so the new component's Awake waits
		// until setup has filled its fields. Restoring the state wakes the component, unless the
		// object was inactive to begin with.
		bool active = go.activeSelf;
		go.SetActive(false);
		T c = go.AddComponent<T>();
		setup?.Invoke(c);
		go.SetActive(active);
		return c;
	}

	static Camera Cam(float orthographicSize = 480)
	{
		return Add<Camera>("Cam", c => c.orthographicSize = orthographicSize);
	}

	[Fact]
	public void CameraSizerFitsTheScreenBetweenItsBoundsAndFollowsItsChanges()
	{
		Camera cam = Cam();
		CameraSizer sizer = Add<CameraSizer>("Sizer", s =>
		{
			s.cameras = new[] { cam };
			s.minSizePortrait = new Vector2(320, 480);
			s.maxSizePortrait = new Vector2(640, 960);
			s.minSizeLandscape = new Vector2(480, 320);
			s.maxSizeLandscape = new Vector2(960, 640);
		});
		Assert.Equal(480, cam.orthographicSize);
		// A zoom change takes effect with no frame in between: 480 doubled is 960, the portrait
		// maximum's height.
		sizer.zoom = 2;
		Assert.Equal(960, cam.orthographicSize);
		// A screen change is only seen after a frame. On this landscape screen the size settles on
		// 640, the landscape maximum's height, with zoom still 2.
		EngineHost.SetScreen(1920, 1280);
		EngineHost.Step();
		Assert.Equal(640, cam.orthographicSize);
		EngineHost.SetScreen(160, 240);
		EngineHost.Step();
		Assert.Equal(480, cam.orthographicSize);
	}

	[Fact]
	public void AnchorPinsToItsEdgeEasesItsOffsetAndFollowsTheRumble()
	{
		// Size 5 makes the view 10 units high, and the top-right corner at x 10/3 makes it 20/3
		// wide. The anchor keeps its own z of 3, and two seconds later the left anchor's eased
		// offset of 96 has moved it exactly one unit in from the edge.
		Camera cam = Cam(5);
		Anchor top = Add<Anchor>("Top", a => { a.position = Anchor.Position.TOP_RIGHT; a.tc.position = new Vector3(0, 0, 3); });
		Assert.Equal(new Vector3(10 / 3f, 5, 3), top.tc.position);
		Anchor left = Add<Anchor>("Left", a => { a.position = Anchor.Position.LEFT; a.offsetTo = new Vector3(96, 0); });
		EngineHost.Run(2);
		Assert.Equal(new Vector3(-10 / 3f + 1, 0, 0), left.tc.position);
		CameraRumble rumble = Add<CameraRumble>("Rumble");
		EngineHost.Step();
		// The rumble is moved after its frame and read by a direct LateUpdate, so the anchor sees
		// exactly (1,1,0). The result is the earlier position less (1,1): the x offset is
		// cancelled and y drops to -1.
		rumble.tc.localPosition = new Vector3(1, 1, 0);
		left.LateUpdate();
		Assert.Equal(new Vector3(-10 / 3f, -1, 0), left.tc.position);
	}

	[Fact]
	public void FontChooserPicksTheFontForTheScreenAndMovesOnce()
	{
		Cam(480);
		Font[] fonts = { new Font(), new Font(), new Font() };
		var go = new GameObject("Label");
		go.AddComponent<TextMesh>();
		go.AddComponent<MeshRenderer>();
		FontChooser big = Add<FontChooser>("Label", f => { f.fonts = fonts; f.targetSize = 256; f.move = true; }, go);
		EngineHost.Step(3);
		Assert.Same(fonts[0], big.txt.font);
		Assert.Equal(10, big.txt.characterSize);
		Assert.Same(fonts[0].material, big.rc.material);
		Assert.Equal(new Vector3(0.5f, -0.5f, 0), big.tc.localPosition);
		// Target 256 picked the first of the three fonts and target 64 picks the last, both at
		// character size 10. This label gets its TextMesh only after the chooser has woken, and
		// the chooser uses it by the next frame.
		FontChooser small = Add<FontChooser>("Small", f => { f.fonts = fonts; f.targetSize = 64; }, Add<MeshRenderer>("Small").gameObject);
		small.gameObject.AddComponent<TextMesh>();
		EngineHost.Step();
		Assert.Same(fonts[2], small.txt.font);
		Assert.Equal(10, small.txt.characterSize);
	}

	[Fact]
	public void AdMoverFollowsTheBanner()
	{
		AdMover m = Add<AdMover>("Mover", a => { a.yWithBanner = 2; a.yWithoutBanner = -3; });
		EngineHost.Step();
		Assert.Equal(-3, m.tc.localPosition.y);
		MenuManager.adVisible = true;
		EngineHost.Step();
		Assert.Equal(2, m.tc.localPosition.y);
	}

	static ColorManager Palettes(int count)
	{
		Add<Game>("Game");
		return Add<ColorManager>("Colors", m =>
		{
			m.colors = new ColorManager.Colors[count];
			for(int i = 0; i < count; i++)
				m.colors[i] = new ColorManager.Colors { colorLeft = new Color(i / 10f, 0, 0), colorRight = new Color(0, 1, 0), colorCenter = new Color(0, 0, 1) };
			m.current = new ColorManager.Colors();
		});
	}

	[Fact]
	public void ThePaletteChangesEveryTenPointsAndWraps()
	{
		ColorManager m = Palettes(4);
		Game.instance.score = 57;
		EngineHost.Run(5);
		// 57 / 10 gives band 5, which wraps to 5 % 4 = 1 with four palettes. By then current has
		// taken palette 1's left red of 0.1.
		Assert.Equal(1, m.index);
		Assert.Equal(0.1f, m.current.colorLeft.r, 3);
	}

	[Fact]
	public void ColorFollowerBlendsInOrderAndColoursWhatItHolds()
	{
		ColorManager m = Palettes(1);
		EngineHost.Run(10);
		// The weights apply in order, each blending toward its palette colour, so center at full
		// weight, coming last, leaves pure blue.
		var info = new ColorFollower.ColorInfo { left = 1, right = 1, center = 1 };
		Assert.Equal(new Color(0, 0, 1), info.color);
		info = new ColorFollower.ColorInfo { right = 0.5f, multiplySelf = true };
		Assert.Equal(0.375f, info.color.g, 3);
		// Green from right, then fully white, then halfway to black gives grey 0.5, with the alpha
		// set to 0.5.
		info = new ColorFollower.ColorInfo { right = 1, white = 1, black = 0.5f, alpha = 0.5f };
		Assert.Equal(new Color(0.5f, 0.5f, 0.5f, 0.5f), info.color);

		var go = new GameObject("Button");
		go.AddComponent<SpriteRenderer>();
		go.AddComponent<TextMesh>();
		go.AddComponent<ParticleSystem>();
		go.AddComponent<Camera>();
		MyButton b = Add<MyButton>("Button", null, go);
		ColorFollower f = Add<ColorFollower>("Button", c =>
		{
			c.color = new ColorFollower.ColorInfo { right = 1 };
			c.colorOver = new ColorFollower.ColorInfo { center = 1 };
		}, go);
		EngineHost.Step();
		Color green = new Color(0, 1, 0), blue = new Color(0, 0, 1);
		Assert.Equal(green, b.normalColor);
		Assert.Equal(blue, b.overColor);
		Assert.Equal(green, f.sc.color);
		Assert.Equal(green, f.txt.color);
		Assert.Equal(green, f.cam.backgroundColor);
		Assert.Equal(green, f.pc.startColor);
		EngineHost.MouseDown(Vector2.zero);
		b.isOver = true;
		EngineHost.Step();
		Assert.Equal(blue, f.sc.color);
	}

	class Counted : Spawnable
	{
		public int setups;
		public override void SetupInstance() { setups++; base.SetupInstance(); }
	}

	[Fact]
	public void TheSpawnerFillsOnceTakesFromTheEndAndTakesBack()
	{
		Spawnable original = Add<Counted>("Bullet");
		TextBlink blink = Add<TextBlink>("Label", b => b.text = b.gameObject.AddComponent<TextMesh>());
		blink.transform.parent = original.tc;
		Spawner spawner = Add<Spawner>("Spawner", s => { s.original = original; s.amount = 2; });
		spawner.Setup();
		Assert.Equal(2, spawner.list.Count);
		Assert.All(spawner.list, s => Assert.False(s.gameObject.activeSelf));
		// Setup fills the pool with two inactive copies. Spawn takes from the end and returns the
		// copy unparented and active.
		Spawnable last = spawner.list[1];
		Spawnable a = spawner.Spawn();
		Assert.Same(last, a);
		Assert.True(a.gameObject.activeSelf);
		Assert.Null(a.tc.parent);
		EngineHost.Step();
		TextBlink own = Assert.Single(a.GetComponentsInChildren<TextBlink>(false));
		Assert.Same(a.tc, own.transform.parent);
		Assert.Same(own.GetComponent<TextMesh>(), own.text);
		Assert.NotEqual(1, own.text.color.a);
		// The second spawn takes the last pooled copy. The third finds the pool empty, so a new
		// copy is instantiated, logged, tied to this spawner and set up once.
		spawner.Spawn();
		Spawnable fresh = spawner.Spawn();
		Assert.True(World.Logged("INSTANTIATING Bullet"));
		Assert.NotSame(original, fresh);
		Assert.Same(spawner, fresh.spawner);
		Assert.Equal(1, ((Counted)fresh).setups);
		// Retiring deactivates the copy and puts it back under the spawner. The pool was empty, so
		// the copy is now its item 0.
		spawner.Retire(a);
		Assert.False(a.gameObject.activeSelf);
		Assert.Same(spawner.tc, a.tc.parent);
		Assert.Same(a, spawner.list[0]);
	}

	[Fact]
	public void OverlapsTellsBoxesThatTouchOverlapOrMiss()
	{
		// Boxes of 2×2 reach one unit each way. At x 2 the edges touch at x 1, which counts as
		// overlapping; at (1,1) the boxes overlap; at y 2.5 a gap of 0.5 is left.
		BaseClass Box(float x, float y)
		{
			BaseClass b = Add<BaseClass>("Box", c => c.tc.position = new Vector3(x, y));
			b.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(2, 2);
			return b;
		}
		BaseClass a = Box(0, 0);
		Assert.True(a.Overlaps(Box(2, 0)));
		Assert.True(a.Overlaps(Box(1, 1)));
		Assert.False(a.Overlaps(Box(0, 2.5f)));
	}

	[Fact]
	public void SmallComponentsDoTheirOneThing()
	{
		TextMesh text = new GameObject("Fps").AddComponent<TextMesh>();
		Add<FPS>("Fps", f => f.text = text, text.gameObject);
		EngineHost.Step();
		Assert.Equal("+60.0", text.text);
		// Doubling timeScale turns the shown +60.0 into -30.0. Time is static and the rest of this
		// test runs on it, so the scale goes back to 1 right after.
		Time.timeScale = 2;
		EngineHost.Step();
		Assert.Equal("-30.0", text.text);
		Time.timeScale = 1;

		Add<TextBlink>("Fps", b => b.text = text, text.gameObject);
		EngineHost.Step();
		Assert.Equal(Mathf.Sin(Time.time * 10) / 2 + 0.5f, text.color.a, 4);

		AudioSource src = new GameObject("Sound").AddComponent<AudioSource>();
		Add<PlaySoundAfter>("Later", p => { p.src = src; p.seconds = 1; });
		EngineHost.Run(0.9f);
		Assert.False(src.isPlaying);
		EngineHost.Run(0.2f);
		Assert.True(src.isPlaying);

		SpriteRenderer sr = new GameObject("Layered").AddComponent<SpriteRenderer>();
		Add<ChangeSortingLayer>("Layered", c => { c.layer = "UI"; c.order = 4; }, sr.gameObject);
		EngineHost.Step();
		Assert.Equal("UI", sr.sortingLayerName);
		Assert.Equal(4, sr.sortingOrder);

		// The hiders act on waking, with no frame. On the platform this world starts with,
		// hideOnDroid hides its object and hideOniOS leaves its object shown.
		Assert.False(Add<PlatformHider>("Hidden", h => h.hideOnDroid = true).gameObject.activeSelf);
		Assert.True(Add<PlatformHider>("Shown", h => h.hideOniOS = true).gameObject.activeSelf);

		Add<ImmersiveModeInitializer>("Immersive");
		Assert.True(World.Logged("Immersive mode on"));

		Add<Facebook.IOSFacebookLoader>("Loader");
		EngineHost.Step();
		Assert.IsType<Facebook.IOSFacebook>(FB.FacebookImpl);
		Assert.Null(GameObject.Find("Loader").GetComponent<Facebook.IOSFacebookLoader>());
	}

	[Fact]
	public void CameraRumbleShakesAndSettles()
	{
		CameraRumble r = Add<CameraRumble>("Rumble", c => c.intensity = 1);
		EngineHost.Step();
		Assert.NotEqual(Vector3.zero, r.tc.localPosition);
		Assert.Equal(0, r.tc.localPosition.z);
		EngineHost.Run(5);
		Assert.True(r.intensity < 0.001f);
		Assert.True(r.tc.localPosition.magnitude < 0.001f);
	}

	[Fact]
	public void TakeScreenshotWritesOnlyInTheEditorEveryTwoSeconds()
	{
		Add<TakeScreenshot>("Shots", s => s.scale = 2);
		EngineHost.Run(4.1f);
		Assert.Empty(Directory.GetFiles(World.data, "screenshot*"));
		World.Reset();
		// The platform is set after a fresh reset and before the second component is added, so the
		// component wakes on Android with the second argument true. Over 4.1 s it captures and
		// saves the shots at 2 s and 4 s at 640×960.
		EngineHost.SetPlatform(RuntimePlatform.Android, true);
		Add<TakeScreenshot>("Shots");
		EngineHost.Run(4.1f);
		Assert.Equal(2, Debug.lines.FindAll(l => l.StartsWith("CaptureScreenshot screenshot 640 960 ")).Count);
		Assert.NotEmpty(Directory.GetFiles(World.data, "screenshot 640 960 *.png"));
	}
}
