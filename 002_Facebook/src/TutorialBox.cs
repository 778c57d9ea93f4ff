/*
 * Animates a tutorial box: on enable it starts at zero scale and eases up to full size, sets both
 * Game finger scales to zero, and keeps setting the chosen chain sides to 0.15 twice per cycle.
 * With disable set, CoDisable calls SetActive(false) on gc after one second.
 */
using UnityEngine;
using System.Collections;

public class TutorialBox : BaseClass
{

    public bool disable;

    public bool left;
    public bool right;

    private void OnEnable()
    {
        tc.localScale = Vector3.zero;

        if (disable)
        {
            StartCoroutine(CoDisable());
        }

        Game.instance.fingerLeft.tc.localScale = Vector3.zero;
        Game.instance.fingerRight.tc.localScale = Vector3.zero;

        StartCoroutine(CoFlash());
    }

    IEnumerator CoFlash()
    {
         
        while (true)
        {
            // Each 1.6-second cycle: wait 1.3 s, set 0.15, wait 0.3 s, set again.
            yield return new WaitForSeconds(1.3f);

            if (left)
            {
                Game.instance.chain.leftDown = 0.15f;
            }
            if (right)
            {
                Game.instance.chain.rightDown = 0.15f;
            }

            yield return new WaitForSeconds(0.3f);

            if (left)
            {
                Game.instance.chain.leftDown = 0.15f;
            }
            if (right)
            {
                Game.instance.chain.rightDown = 0.15f;
            }
        }
    }

    IEnumerator CoDisable()
    {
        yield return new WaitForSeconds(1);

        gc.SetActive(false);
    }

    private void Update()
    {
        // Scale closes a share of the remaining gap each frame.
        tc.localScale = Vector3.Lerp(tc.localScale, Vector3.one, Game.deltaTime * 10);
    }
}
