/*
 * Plays src once, seconds after start, measured in scaled game time.
 */
using UnityEngine;
using System.Collections;

public class PlaySoundAfter : MonoBehaviour
{
	public AudioSource src;
	public float seconds;

	IEnumerator Start()
	{
		yield return new WaitForSeconds(seconds);
		src.Play();
	}
}
