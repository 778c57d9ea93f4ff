/*
 * Holds one mute setting for sound effects, saved in PlayerPrefs as 1 or 0, and pushes it to every
 * Sfx that registers with the scene's single instance.
 */
using System.Collections.Generic;
using UnityEngine;

public class SfxManager : MonoBehaviour
{

    public static SfxManager instance = null;

    public List<Sfx> list = new List<Sfx>();

    private static bool? _muted;
    public static bool muted
    {
        get
        {
            // Read from PlayerPrefs only on first access, then cached.
            if (_muted == null)
            {
                _muted = PlayerPrefs.GetInt("sfx_muted", 0) == 1;
            }

            return (bool)_muted;
        }

        set
        {
            PlayerPrefs.SetInt("sfx_muted", value ? 1 : 0);
            _muted = value;

            // Needs Awake to have set instance first.
            for (int i = 0; i < instance.list.Count; i++)
            {
                if (value)
                {
                    instance.list[i].Mute();
                } else
                {
                    instance.list[i].UnMute();
                }
            }
        }
    }

    void Awake()
    {
        instance = this;
    }

    public void Register(Sfx sfx)
    {
        // Sync new entries to the current state.
        if (muted)
        {
            sfx.Mute();
        } else
        {
            sfx.UnMute();
        }

        list.Add(sfx);
    }

}
