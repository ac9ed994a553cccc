/*
 * Saves numbered PNG screenshots to folder, either every frame while record is set or once per
 * takePic. Time.captureFramerate is fixed so that game time advances evenly between recorded
 * frames.
 */
using UnityEngine;
using System.IO;

public class screenRecord : MonoBehaviour
{

	public string folder = "ScreenshotFolder";
	public int frameRate = 25;
	public bool record;
	public bool takePic;
	public int scale = 1;
	private int count;
	private int countPic;
	private bool previousRecord;

	void Start ()
	{
		Time.captureFramerate = frameRate;
		count = 1;
		Directory.CreateDirectory (folder);
	}

	void Update ()
	{

		if (record)
		{
			// D04 pads the number to four digits, e.g. "0001 shot.png"; scale multiplies the
			// resolution.
			string name = string.Format ("{0}/{1:D04} shot.png", folder, count++);
			Application.CaptureScreenshot (name, scale);

		}
		else if (takePic)
		{
			takePic = false;
			string name = string.Format ("{0}/{1:D04} shot.png", folder, countPic++);
			Application.CaptureScreenshot (name, scale);
			print ("Saved at " + scale + "x resolution");
		}
	}

}
