/*
 * Keeps a static instance and calls Schedule on start, on resume and from ResultScreen; Schedule's
 * body is empty, so these calls have no effect.
 */
using UnityEngine;

public class NotificationManager : BaseClass
{
	public static NotificationManager instance;

	void Start()
	{
		instance = this;
		Schedule();
	}

	void OnApplicationPause(bool paused)
	{
		if(!paused)
			Schedule();
	}

	void Update()
	{
	}

	public void Schedule()
	{
	}
}
