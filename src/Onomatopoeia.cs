/*
 * Floating text that faces the main camera with a random tilt of up to 22.5 degrees either way. It
 * rises for the first 30% of showtime, sinks after that, and destroys itself once showtime passes.
 */
using UnityEngine;

public class Onomatopoeia : GameLogicObject
{
	protected float time = 0;
	/// <summary>
	/// A negative start time holds it still until the delay has elapsed.
	/// </summary>
	public float Delay{set{time = -value;}}
	
	protected float startY;
	protected float xMovement = 0;
	protected float speed = 0.8f;
	protected float aboveY = 1f;
	protected float showtime = 1.3f;
	
	protected void Start()
	{
		UnityPlaneLookAtMainCam();
		float rot = ((Random.value-0.5f)*45f);
		transform.Rotate (new Vector3(0f, 0f, rot));
		
		startY = transform.position.y;
		
		aboveY += aboveY*0.95f + (Random.value-0.5f)*0.05f;
	}
	
	protected void Update()
	{
		if(time > showtime)
		{
			Destroy(this.gameObject);
		}
		else if(time >= 0)
		{
			Vector3 p = transform.position;
			
			if(time < showtime*0.3f && p.y < (startY+aboveY))
				p.y += speed * Time.timeScale * transform.localScale.x;
			
			if(time > showtime * 0.3f)
				p.y -= speed * Time.timeScale * 1.3f * transform.localScale.x;
			
			transform.position = p;
		}
		
		time += Time.deltaTime;
	}
}
