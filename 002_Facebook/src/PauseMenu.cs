/*
 * Pause overlay: Show slows time almost to a stop and, a frame later, raises anim speed by the
 * inverse so the animation plays at normal pace; Hide restores both.
 */
using UnityEngine;
using System.Collections;

public class PauseMenu : BaseClass
{
	public int clip;
	public GameObject btnPause;

	void Awake()
	{
		clip = Animator.StringToHash(transform.name);
	}

	public void Show()
	{
		// Not zero, since 1/0 gives no usable speed; 1/0.00001 = 100000 and 0.00001 × 100000 = 1.
		Time.timeScale = 0.00001f;
		gc.SetActive(true);
		StartCoroutine(SetAnimSpeed());
		btnPause.SetActive(false);
	}

	IEnumerator SetAnimSpeed()
	{
		yield return 0;
		anim.speed = 1 / Time.timeScale;

		if(anim != null)
		{
			anim.Play(clip);
		}
	}

	public void Hide()
	{
		Time.timeScale = 1;
		gc.SetActive(false);
		btnPause.SetActive(true);
		anim.speed = 1;
	}
}
