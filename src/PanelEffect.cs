/*
 * Draws a top and a bottom border strip over the screen and keeps a paper plane object jittering.
 * Update counts time and, once a frame length has passed, gives the plane a random yaw and a
 * random local x and y within ±0.4, keeping its z. OnGUI draws the border texture Start loaded,
 * one half for each strip.
 */
using UnityEngine;

public class PanelEffect : MonoBehaviour {
	
	public GameObject paperPlane;
	public float paperPlaneFrameLength = 0.2f;
	protected float paperPlaneMaxMoveX = 0.4f;
	protected float paperPlaneMaxMoveY = 0.4f;
	protected float paperPlaneTime = 0.0f;
	
	protected Texture GUItexBorder;
	
	private void Start() {
		GUItexBorder = Resources.Load("Textures/GUI/border") as Texture;
	}
	
	private void Update() {
		// deltaTime is scaled by timeScale, so scaling the threshold too keeps the jump rate
		// steady in real time: at timeScale 0.5 the threshold is 0.1 of scaled time, which is 0.2
		// real seconds.
		if(paperPlaneTime >= paperPlaneFrameLength * Time.timeScale) {
			paperPlane.transform.Rotate(0.0f, Random.Range(-180.0f, 180.0f), 0.0f);
			float x = Random.Range(-paperPlaneMaxMoveX, paperPlaneMaxMoveX);
			float y = Random.Range(-paperPlaneMaxMoveY, paperPlaneMaxMoveY);
			paperPlane.transform.localPosition = new Vector3(x, y, paperPlane.transform.localPosition.z);
			paperPlaneTime = 0.0f;
		} else {
			paperPlaneTime += Time.deltaTime;
		}
	}
	
	private void OnGUI() {
		// Lower depths draw on top, so this GUI lies behind scripts with a smaller depth.
		GUI.depth = 40;
		int bordersHeight = Mathf.RoundToInt(Screen.height * 0.12f);
		Rect topBorderRect = new Rect(0.0f, 0.0f, Screen.width, bordersHeight);
		Rect bottomBorderRect = new Rect(0.0f, Screen.height - bordersHeight, Screen.width, bordersHeight);
		// Number of horizontal repeats that keep the texture's aspect when half its height fills a
		// strip: screen 1000 wide, strips 60 high, texture 256x128 gives 1000*128*0.5/60/256 ≈
		// 4.17.
		float xScale = Screen.width * GUItexBorder.height * 0.5f / bordersHeight / GUItexBorder.width;
		GUI.DrawTextureWithTexCoords(topBorderRect, GUItexBorder, new Rect(0.0f, 0.0f, xScale, 0.5f));
		GUI.DrawTextureWithTexCoords(bottomBorderRect, GUItexBorder, new Rect(0.0f, 0.5f, xScale, 0.5f));
	}
}
