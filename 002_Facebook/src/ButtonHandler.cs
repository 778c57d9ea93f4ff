/*
 * Hook for MyButton: when Handle returns true, the button skips its own action for that entry. The
 * hover hooks do nothing by default.
 */
using UnityEngine;

public class ButtonHandler : BaseClass
{
	public virtual bool Handle(MyButton.ActionInfo action)
	{
		return false;
	}

	public virtual void HandleOver(MyButton.ActionInfo action)
	{
	}

	public virtual void HandleOut(MyButton.ActionInfo action)
	{
	}
}
