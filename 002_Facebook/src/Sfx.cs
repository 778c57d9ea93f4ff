/*
 * Registers with SfxManager on start. Mute saves the current volume and zeroes it, and UnMute
 * restores it only while the volume is zero.
 */
using UnityEngine;

public class Sfx : BaseClass
{
	private float volume;

	void Start()
	{
		SfxManager.instance.Register(this);
	}

	public void Mute()
	{
		// Guard keeps a second Mute from overwriting the saved volume with zero.
		if(audio.volume != 0)
		{
			volume = audio.volume;
			audio.volume = 0;
		}
	}

	public void UnMute()
	{
		if(audio.volume == 0)
			audio.volume = volume;
	}
}
