/*
 * Editor only: every two seconds, saves a screenshot upscaled by scale, named from its size and
 * the time.
 */
using System;
using System.Collections;
using UnityEngine;

public class TakeScreenshot : MonoBehaviour
{
    int screenshotCount;

    public int scale = 1;

    IEnumerator Start()
    {
        if (Application.isEditor)
        {
            while (true)
            {
                yield return new WaitForSeconds(2);

                screenshotCount++;
                // Date slashes become dashes to keep the filename valid.
                string screenshotFilename = "screenshot "+(Screen.width*scale)+" "+(Screen.height*scale)+" "+DateTime.Now.ToString().Replace("/", "-") + ".png";
                Application.CaptureScreenshot(screenshotFilename, scale);
            }
        }
    }
}
