/*
 * Music singleton kept across scene loads: the first copy plays unless muted, and later copies
 * destroy themselves. The muted value is read lazily and persisted by its setter, which also stops
 * or starts the music.
 */
using UnityEngine;

public class MusicManager : BaseClass
{
	public static MusicManager instance = null;
	private static bool? _muted;
	public static bool muted
	{
		get
		{
			if(_muted == null)
				_muted = PlayerPrefs.GetInt("music_muted", 0) == 1;

			return (bool)_muted;
		}
		set
		{
			PlayerPrefs.SetInt("music_muted", value ? 1 : 0);
			_muted = value;

			if(value)
				instance.audio.Stop();
			else
				instance.audio.Play();
		}
	}

	void Start()
	{
		if(instance != null)
		{
			Destroy(gameObject);
		}
		else
		{
			instance = this;
			DontDestroyOnLoad(gameObject);
			
			if(!muted)
				audio.Play();
		}
	}
}
