/*
 * Marks tutorial_shown as 1 in PlayerPrefs whenever this screen is shown.
 */
using UnityEngine;

public class Tutorial : MenuScreen
{

    public override void Show()
    {
        base.Show();

        PlayerPrefs.SetInt("tutorial_shown",1);
    }
}
