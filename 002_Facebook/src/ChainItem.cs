/*
 * Holds one slot in the chain: its type, the press it expects in solution (-1 left, 1 right, 0
 * none), and the coloured side and icon that show it. Setup draws a weighted random type, and
 * Display derives solution and colour from that type. While the slot is the active front item,
 * Update reads arrow keys and taps in the lower three quarters of the screen and passes them to
 * Check. Check calls Chain.ActivateNext on a match and, outside the tutorial, Game.GameOver on a
 * mismatch. If the active item sinks below bottom without a press, a STOP item counts as passed
 * and any other type ends the game.
 */
using UnityEngine;
using System.Collections;

public class ChainItem : BaseClass
{
	public enum TYPE
	{
		COLOR_LEFT,
		COLOR_RIGHT,
		ARROW_LEFT,
		ARROW_RIGHT,
		COLOR_OPPOSITE_LEFT,
		COLOR_OPPOSITE_RIGHT,
		STOP
	}

	public TYPE type;
	public Sprite[] icons;

	public ColorFollower cf;

	public BaseClass icon;

	public int solution;
	public bool active;
	public BaseClass bottom;

    /// <summary>
    /// Seconds an item must have been active before input is read; it is reset to 0.1 while the
    /// item is inactive.
    /// </summary>
    public float inputEnabled = 0.1f;

	/// <summary>
	/// True for 0.2 s during CoWiggle, which scales the item up to 1.3.
	/// </summary>
	private bool big;

    /// <summary>
    /// Shared by every item, so the "no STOP after STOP" rule follows the order of Setup calls
    /// across the whole chain.
    /// </summary>
    public static ChainItem.TYPE prevType;

    /// <summary>
    /// Entries act as weights: 8 of 15 are colours, 4 arrows, 2 opposites and 1 STOP. Random.Range
    /// with ints excludes the upper bound, so STOP has a 1 in 15 chance per draw.
    /// </summary>
    private TYPE[] types = new TYPE[] {
            TYPE.COLOR_LEFT,
			TYPE.COLOR_RIGHT,

            TYPE.COLOR_LEFT,
            TYPE.COLOR_RIGHT,

            TYPE.COLOR_LEFT,
			TYPE.COLOR_RIGHT,

            TYPE.COLOR_LEFT,
			TYPE.COLOR_RIGHT,


			TYPE.ARROW_LEFT,
			TYPE.ARROW_RIGHT,

			TYPE.ARROW_LEFT,
			TYPE.ARROW_RIGHT,

			TYPE.COLOR_OPPOSITE_LEFT,
			TYPE.COLOR_OPPOSITE_RIGHT,

			TYPE.STOP,
	};

	public void Setup()
	{
		type = types[Random.Range(0, types.Length)];

            // Draws again while STOP is drawn and either the score is below 15 or the last setup
            // was STOP; e.g. at score 10 STOP never appears.
            while ((Game.instance.score < 15 || prevType == TYPE.STOP) && type == TYPE.STOP)
			{
				type = types[Random.Range(0, types.Length)];
			}

        prevType = type;
		Display();
    }

    public void Display()
    {
        // direction is the coloured side, not the answer; it defaults to right.
        int direction = 1;
        if (type == TYPE.COLOR_LEFT)
        {
            direction = -1;
            solution = -1;
            icon.sc.sprite = null;
        }

        if (type == TYPE.COLOR_RIGHT)
        {
			direction = 1;
			solution = 1;
			icon.sc.sprite = null;
		}

		if (type == TYPE.ARROW_LEFT)
		{
			// Arrows sit on a random colour side and the answer follows the arrow; the tutorial
			// pins the colour to the left.
			direction = Random.Range(0, 2) == 0 ? -1 : 1;
            if (Game.tutorial)
            {
                direction = -1;
            }
            solution = -1;
			icon.sc.sprite = icons[0];
		}

		if (type == TYPE.ARROW_RIGHT)
		{
			direction = Random.Range(0, 2) == 0 ? -1 : 1;
			if (Game.tutorial)
			{
				direction = -1;
			}
			solution = 1;
			icon.sc.sprite = icons[1];
		}

		// Opposite types colour one side and expect the other.
		if (type == TYPE.COLOR_OPPOSITE_LEFT)
		{
			direction = -1;
			solution = 1;
			icon.sc.sprite = icons[2];
		}

		if (type == TYPE.COLOR_OPPOSITE_RIGHT)
		{
			direction = 1;
			solution = -1;
			icon.sc.sprite = icons[2];
		}

		if (type == TYPE.STOP)
		{
			direction = Random.Range(0, 2) == 0 ? -1 : 1;
			// A solution of 0 matches no press, so any press on STOP fails in Check.
			solution = 0;
			icon.sc.sprite = icons[3];
		}

        // Full left channel colours the left side.
        if (direction == -1)
        {
            cf.color.left = 1;
            cf.color.right = 0;
        }
        else
        {
			cf.color.left = 0;
			cf.color.right = 1;
		}
	}

	void Awake ()
	{
		cf = GetComponent<ColorFollower>();
	}

    void Update()
    {
        if (!Game.instance.running)
        {
            return;
        }
        if (Game.instance.tutorialWaiting)
        {
            if (Game.instance.tutorialIndex == -1 || Game.instance.tutorialIndex == -2)
            {
                // While the tutorial waits, the front item eases to full size and the others to
                // 0.75.
                tc.localScale = Vector3.Lerp(tc.localScale, Vector3.one * (active == true ? 1 : 0.75f), Game.deltaTime * 5);
            }
            return;
        }

        if (Game.instance.tutorialDelay > 0)
        {
            return;
        }

		

        if (active == true)
        {
            if (inputEnabled <= 0)
            {
                if (Input.GetKeyDown(KeyCode.LeftArrow))
                {
                    Check(-1);
                }
                if (Input.GetKeyDown(KeyCode.RightArrow))
                {
                    Check(1);
                }
                // With two or more touches, clicks are ignored; taps in the top quarter are
                // ignored too.
                if (Input.touchCount < 2 && Input.GetMouseButtonDown(0))
                {
                    if (Input.mousePosition.y <= Screen.height * 0.75f)
                    {
                        if (Input.mousePosition.x < Screen.width / 2f)
                        {
                            Check(-1);
                        }
                        else
                        {
                            Check(1);
                        }
                    }
                }

                // The threshold is raised by 2 while an ad is visible.
                if (tc.position.y < bottom.tc.position.y + (MenuManager.adVisible ? 2 : 0))
                {
					if (solution == 0)
					{
                        if (Game.tutorial)
                        {

                            Game.instance.tutorials[Game.instance.tutorialIndex].gc.SetActive(false);
                            gc.SetActive(false);
                            Game.tutorial = false;
                            
                            // The first finished tutorial stores a flag and reloads the menu;
                            // after that, the game starts directly.
                            if (PlayerPrefs.GetInt("tutorial_shown", 0) == 0)
                            {
                                PlayerPrefs.SetInt("tutorial_shown", 1);
                                MenuManager.instance.Reload();
                            }
                            else
                            {
                                Game.instance.Play();
                            }
                        }
                        else
                        {
                            Chain.instance.ActivateNext();
                        }
					}
					else
					{
						gc.SetActive(false);
						Game.instance.GameOver();
					}
                }
            }

            inputEnabled -= Game.deltaTime;
            tc.localScale = Vector3.Lerp(tc.localScale, Vector3.one * (big ? 1.3f : 1), Game.deltaTime * (big ? 10 : 5));
        }
        else
        {
			inputEnabled = 0.1f;
            tc.localScale = Vector3.Lerp(tc.localScale, new Vector3(0.75f,0.75f,1), Game.deltaTime * 5);
        }
    }

    public void Check (int direction)
    {
        // The first press hides the letsGo prompt.
        if (Game.instance.letsGo.gc.activeSelf)
        {
            Game.instance.letsGo.gc.SetActive(false);
        }
		// The side is tinted before the answer is judged, so wrong presses also flash.
		if (direction == -1)
		{
			Chain.instance.leftDown = 0.2f;
		}
		if (direction == 1)
		{
			Chain.instance.rightDown = 0.2f;
		}
        if (direction == solution)
        {
            Chain.instance.ActivateNext();
        }
		else if (!Game.tutorial)
        {
            Game.instance.GameOver();
        }
    }

	public void Wiggle(float delay = 0.4f)
	{
		StartCoroutine(CoWiggle(delay));
	}
	/// <summary>
	/// Waits the given delay (0.4 s by default), then enlarges the item for 0.2 s.
	/// </summary>
	IEnumerator CoWiggle(float delay)
	{
		yield return new WaitForSeconds(delay);
		big = true;
		yield return new WaitForSeconds(0.2f);
		big = false;
	}
}
