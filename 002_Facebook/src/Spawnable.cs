using UnityEngine;

public class Spawnable : BaseClass
{
	public Spawner spawner;

    // How you want it to work when its activated in the game
    public virtual void Init()
    {
        gc.SetActive(true);

        tc.parent = null;
    }

    // The opposite of Init, how you want it to work when its put away
    public virtual void Retire()
    {
        gc.SetActive(false);

        tc.parent = spawner.tc;
    }

    // Called the very first time when the object is instantiated
    public virtual void SetupInstance()
    {
        Cache();
    }
}
