using UnityEngine;

public class Game : BaseClass
{
	public static Game instance;
	public static bool tutorial;

	/// <summary>
	/// This frame's time step, so the pause menu's time scale stops the chain too.
	/// </summary>
	public static float deltaTime
	{
		get { return Time.deltaTime; }
	}

	public Chain chain;
	public TutorialBox[] tutorials;
	public BaseClass letsGo;
	public BaseClass fingerLeft;
	public BaseClass fingerRight;
	public AudioSource lose;
	public MyButton btnQuit;

	public bool running;
	public int score;
	public bool tutorialWaiting;
	public int tutorialIndex;
	public float tutorialDelay;

	private bool played;

	void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// The first call in a scene starts the round. A later one reloads, and the new scene starts it.
	/// </summary>
	public void Play()
	{
		if(played)
		{
			MenuManager.autoStart = true;
			MenuManager.instance.Reload();
			return;
		}
		played = true;

		MenuManager menu = MenuManager.instance;
		if(menu.currentScreen != null)
		{
			menu.screens[menu.currentScreen].gc.SetActive(false);
			menu.currentScreen = null;
		}

		if(tutorial)
		{
			tutorialIndex = 0;
			tutorials[0].gc.SetActive(true);
		}

		chain.gc.SetActive(true);
		letsGo.gc.SetActive(true);
		running = true;
	}

	public void GameOver()
	{
		running = false;
		lose.Play();
		MenuManager.instance.ShowScreen("Result");
	}
}
