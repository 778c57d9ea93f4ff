/*
 * Runs the scrolling column of chain items and its step timer. On start it fills the first six
 * items: a fixed sequence in the tutorial, otherwise three plain colour items followed by three
 * random Setup calls. Each frame it counts delay down; when it runs out, counter goes up one and
 * the interval shrinks. The column eases toward a height of counter * -6 plus an offset, so
 * counter drives both the scroll and the pace. ChainItem calls ActivateNext on a correct answer,
 * which moves the front item to the back and catches counter up.
 */
using UnityEngine;
using System.Collections.Generic;

public class Chain : BaseClass {
    public static Chain instance;

    public int counter;

    /// <summary>
    /// Interval between automatic steps; UpdateDelay lowers it by 0.01 per call, down to a floor of
    /// 0.5.
    /// </summary>
    public float DELAY = 1.5f;
    public float delay = 3;

    public List<ChainItem> items;

    public BaseClass limit;
    public AudioSource blip;

    public ColorFollower cfLeft;
    public ColorFollower cfRight;

    /// <summary>
    /// Seconds left on the press tint for each side; ChainItem.Check sets these to 0.2.
    /// </summary>
    public float leftDown, rightDown;

    private ChainItem item;

    /// <summary>
    /// Keeps the timer frozen until the first correct answer.
    /// </summary>
    private bool firstBox = true;

    void Start()
    {
		instance = this;

		// Takes the inspector's DELAY first; in the tutorial both values are then forced to 1.5.
		delay = DELAY;

        if (Game.tutorial)
        {
            delay = DELAY = 1.5f;
        }
        if (Game.tutorial)
        {
            items[0].type = ChainItem.TYPE.COLOR_LEFT;
            items[0].Display();
            items[1].type = ChainItem.TYPE.COLOR_RIGHT;
            items[1].Display();
            items[2].type = ChainItem.TYPE.ARROW_LEFT;
            items[2].Display();
            items[3].type = ChainItem.TYPE.ARROW_RIGHT;
            items[3].Display();
            items[4].type = ChainItem.TYPE.COLOR_OPPOSITE_RIGHT;
            items[4].Display();
            items[5].type = ChainItem.TYPE.STOP;
            items[5].Display();
        }
        else
        {
			// Requires at least six items in the list.
			items[0].type = Random.Range(0, 2) == 0 ? ChainItem.TYPE.COLOR_LEFT : ChainItem.TYPE.COLOR_RIGHT;
			items[0].Display();
			items[1].type = Random.Range(0, 2) == 0 ? ChainItem.TYPE.COLOR_LEFT : ChainItem.TYPE.COLOR_RIGHT;
			items[1].Display();
			items[2].type = Random.Range(0, 2) == 0 ? ChainItem.TYPE.COLOR_LEFT : ChainItem.TYPE.COLOR_RIGHT;
			items[2].Display();
            items[3].Setup();
            items[4].Setup();
            items[5].Setup();
        }
    }

    void Update()
    {
        if (Game.instance.tutorialWaiting)
        {
            if (Game.instance.tutorialIndex == -1 || Game.instance.tutorialIndex == -2)
            {
                // Offset is 9, or 11 while an ad is visible; e.g. counter 3 with no ad gives a
                // target y of -18 + 9 = -9.
                tc.localPosition = Vector3.Lerp(tc.localPosition, new Vector3(0, counter * -6 + (MenuManager.adVisible ? 11 : 9), 0), Game.deltaTime * 3);
            }

            // Clearing the press timers here stops a tint from carrying over once the tutorial
            // resumes.
            leftDown = rightDown = 0;
            return;
        }

        if (Game.instance.tutorialDelay > 0)
        {
            return;
        }

        if (!Game.instance.running)
        {
            cfLeft.color.black = Mathf.Lerp(cfLeft.color.black, 0, Game.deltaTime * 20);
            cfRight.color.black = Mathf.Lerp(cfRight.color.black, 0, Game.deltaTime * 20);

			return;
		}

		if (leftDown > 0)
		{
			// A press holds black at 0.2 for 0.2 s, then it fades out at rate 20.
			cfLeft.color.black = 0.2f;
			leftDown -= Game.deltaTime;
		}
		else
		{
			cfLeft.color.black = Mathf.Lerp(cfLeft.color.black, 0, Game.deltaTime * 20);
		}
		if (rightDown > 0)
		{
			cfRight.color.black = 0.2f;
			rightDown -= Game.deltaTime;
		}
		else
		{
			cfRight.color.black = Mathf.Lerp(cfRight.color.black, 0, Game.deltaTime * 20);
		}

        // In the tutorial the timer only runs once the STOP item reaches the front.
        if (!Game.tutorial || items[0].type == ChainItem.TYPE.STOP)
        {
            if (!firstBox)
            {
                delay -= Game.deltaTime;
            }
        }
		// Example: with DELAY at 1.5, counter rises after 1.5 s and the next interval is 1.49.
		if (delay <= 0)
		{
			delay = DELAY;
            UpdateDelay();
			counter++;
		}

        tc.localPosition = Vector3.Lerp(tc.localPosition, new Vector3(0, counter * -6 + (MenuManager.adVisible ? 11 : 9), 0), Game.deltaTime * 3);
	}

    public void ActivateNext()
    {
        firstBox = false;

        blip.Play();

        Game.instance.score++;

		// In normal play the front item gets a new random type before it rejoins at the back.
		item = items[0];
        item.Setup();
		items.RemoveAt(0);

        if (Game.tutorial)
        {
            item.gc.SetActive(false);

            // Needs a tutorials entry at tutorialIndex + 1.
            Game.instance.tutorials[Game.instance.tutorialIndex].gc.SetActive(false);
            Game.instance.tutorialIndex++;
            Game.instance.tutorials[Game.instance.tutorialIndex].gc.SetActive(true);
            items[0].Wiggle();
        }

        items.Add(item);

        item.active = false;
        items[0].active = true;

        item.tc.position += new Vector3(0, 36, 0);

        // Snaps the column to its exact target so item positions can be compared with limit, then
        // restores the saved position so the visible motion stays eased.
        var savedPosition = tc.localPosition;

        tc.localPosition = new Vector3(0, counter * -6 + 9, 0);

        var steps = 0;
        // Each counter step lowers the items by 6, which is what lets this loop end.
        while (items[0].tc.position.y > limit.tc.position.y)
        {
            counter++;
            delay = DELAY;
            tc.localPosition = new Vector3(0, counter * -6 + 9, 0);

            // Only the first catch-up step shortens DELAY, so a multi-step jump counts as one
            // speed-up.
            if (steps == 0)
            {
                UpdateDelay();
            }
            steps++;
        }

        tc.localPosition = savedPosition;
    }

    public void UpdateDelay ()
    {
        // Going from 1.5 to the 0.5 floor takes 100 calls.
        DELAY = DELAY - 0.01f;
        if (DELAY <= 0.5f)
        {
            DELAY = 0.5f;
        }
    }
}
