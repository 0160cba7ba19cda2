using UnityEngine;
using System;
using System.IO;

public class Screenshot : MonoBehaviour
{
	// Press to take a screenshot
	public KeyCode key = KeyCode.Q;
	
	// Folder where you want the files to end up
	public string folder = "ScreenshotFolder";
	
	void Start()
	{
		if (!Directory.Exists(folder))
		{
			Directory.CreateDirectory(folder);
		}
	}
	
	void Update()
	{
		if (Input.GetKeyDown(key))
		{
			// The timestamp plus the frame count keeps file names distinct for repeated presses.
			string filename = folder + "/" + DateTime.Now.ToString("yyyyMMddHHmmssffff") + "_" + Time.frameCount + ".png";
			Application.CaptureScreenshot(filename);
		}
	}
}
