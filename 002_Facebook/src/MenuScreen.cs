/*
 * Base menu screen: Init hashes the object's name, and Show activates the screen and plays the
 * animator state with that same name.
 */
using UnityEngine;

public class MenuScreen : BaseClass
{
	public int clip;
	
	public virtual void Init()
	{
		clip = Animator.StringToHash(transform.name);
	}
	
	public virtual void Show()
	{
		gc.SetActive(true);
		
		if(anim != null)
		{
			anim.Play(clip);
		}
	}
}
