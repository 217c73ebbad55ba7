/*
 * Saves what the screen shows to a PNG file named after the date and time it was taken.
 */
public class Screenshot
{
	public static void TakeScreenshot()
	{
		string fileName = "Screenshot " + System.DateTime.Now.ToString("yyyy-MM-dd HH-mm-ss") + ".png";
		UnityEngine.Application.CaptureScreenshot(fileName);
		UnityEngine.Debug.Log("Screenshot saved: " + fileName);
	}
}
