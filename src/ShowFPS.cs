using UnityEngine;

/// <summary>
/// Shows the average of per-frame FPS over each updateInterval, scaled by timeScale.
/// </summary>
public class ShowFPS : MonoBehaviour
{
	public float updateInterval = 0.5f;
	
	private float accum; // FPS accumulated over the interval
	private int frames; // Frames drawn over the interval
	private float timeleft; // Left time for current interval
	
	private string text = string.Empty;
	
	void Start()
	{
		timeleft = updateInterval;
	}
	// Update count the accumlated frame and time 
	//after the interval we write all the data
	void OnGUI()
	{
		// OnGUI can run several times per frame, and each call counts as a frame here.
		timeleft -= Time.deltaTime;
		accum += Time.timeScale / Time.deltaTime;
		++frames;
		
		// Interval ended - update GUI text and start new interval
		if (timeleft <= 0.0)
		{
			// display two fractal digits (f2 format)
			float fps = accum / frames;
			string format = System.String.Format("{0:F2} FPS", fps);
			
			timeleft = updateInterval;
			accum = 0.0F;
			frames = 0;
			text = format;
		}
		// The box sits in the bottom-left corner, 15% of the screen wide and 5% high.
		GUI.Box(new Rect(0,Mathf.RoundToInt(Screen.height * 0.95f),Mathf.RoundToInt(Screen.width * 0.15f),Mathf.RoundToInt(Screen.height * 0.05f)), text);
	}
}
