/*
 * Takes a screenshot on key 1 and toggles pause on key 2. The coroutine waits for the end of the
 * frame before capturing. Both it and TakeScreenshot name the file from the current date and time,
 * with slashes and colons replaced so the text can be used in a file name.
 */
using System.Collections;
using UnityEngine;

public class ScreenShotTaker : MonoBehaviour {

    public int resolutionMultiplier = 1;

    void Update()
    {
        //Press 1 to take a screenshot
        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            StartCoroutine(ScreenshotEncode());
            print("ScreenShot Taken!");
        }

        if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            // A timescale of 0 freezes scaled game time; any other value, not only 1, counts as
            // running and is set to 0.
            if (Time.timeScale == 0)
            {
                Time.timeScale = 1;
            }
            else
            {
                Time.timeScale = 0;
            }
        }
    }

    IEnumerator ScreenshotEncode()
    {
        yield return new WaitForEndOfFrame();

        string dateTime = System.DateTime.Now.ToString();
        dateTime = dateTime.Replace("/", "_");
        dateTime = dateTime.Replace(":", ",");

        ScreenCapture.CaptureScreenshot("Screenshot" + dateTime + ".png", resolutionMultiplier);

        print("Screenshot" + dateTime + ".png");
    }
    
    public void TakeScreenshot()
    {
        string dateTime = System.DateTime.Now.ToString();
        dateTime = dateTime.Replace("/", "_");
        dateTime = dateTime.Replace(":", ",");

        ScreenCapture.CaptureScreenshot("Screenshot" + dateTime + ".png", resolutionMultiplier);

        print("Screenshot" + dateTime + ".png");
    }
}
