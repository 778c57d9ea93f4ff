/*
 * Deactivates its object on Awake when hideOnDroid is set.
 */
using UnityEngine;

public class PlatformHider : BaseClass
{
	public bool hideOniOS;
	public bool hideOnDroid;

	void Awake()
	{
		if( hideOnDroid)
			gc.SetActive(false);
	}
}
