using UnityEngine;

/// <summary>
/// Base of the game's scripts: finds the one GlobalGameScript and the player, and offers the helpers
/// the scripts share.
/// </summary>
public class GameLogicObject : MonoBehaviour
{
	public static GlobalGameScript globalGameScript;
	
	protected GameObject playerObject;
	protected Player playerScript;
	
	/// <summary>
	/// Never 0, because Player divides by Time.timeScale.
	/// </summary>
	protected float minTimeScale = 0.0001f;
	
	#region Properties
	/// <summary>
	/// Found, or created on first use; it is kept across level loads.
	/// </summary>
	public GlobalGameScript GlobalGameScript
	{
		get
		{
			if(globalGameScript == null)
			{
				globalGameScript = FindObjectOfType<GlobalGameScript>();
			}
			if(globalGameScript == null)
			{
				globalGameScript = new GameObject("GlobalGameScript").AddComponent<GlobalGameScript>();
			}
			return globalGameScript;
		}
	}
	
	public GameObject PlayerObject
	{
		get
		{
			if(playerObject == null)
			{
				playerObject = GameObject.FindWithTag("Player");
			}
			return playerObject;
		}
	}
	
	public Player PlayerScript
	{
		get
		{
			if(playerScript == null && PlayerObject != null)
			{
				playerScript = PlayerObject.GetComponent<Player>();
			}
			return playerScript;
		}
	}
	
	/// <summary>
	/// Left is +x, so the sign of the x offset times the direction tells behind from ahead.
	/// </summary>
	public bool ObjectIsBehindPlayer
	{
		get{return (transform.position.x - PlayerObject.transform.position.x) * (int)PlayerScript.Direction < 0;}
	}
	#endregion
	
	protected void Awake()
	{
		globalGameScript = GlobalGameScript;
		playerScript = PlayerScript;
	}
	
	public static string FloatToMinSecMS(float seconds)
	{
		int milliseconds = Mathf.RoundToInt(seconds * 1000);
		return string.Format("{0:00}:{1:00}.{2:000}", milliseconds / 60000, milliseconds / 1000 % 60, milliseconds % 1000);
	}
	
	protected void LeaveOnomatopoeia(string text, float delay)
	{
		LeaveOnomatopoeia(text, delay, transform.position);
	}
	
	protected void LeaveOnomatopoeia(string text, float delay, Vector3 position)
	{
		GameObject onomatopoeia = Instantiate(Resources.Load("MainObjects/Onomatopoeia"), position, Quaternion.identity) as GameObject;
		onomatopoeia.GetComponent<TextMesh>().text = text;
		onomatopoeia.GetComponent<Onomatopoeia>().Delay = delay;
	}
	
	public bool IsAlmostVisible(float margin)
	{
		return IsAlmostVisible(margin, transform.position);
	}
	
	/// <summary>
	/// True when the point falls in the main camera's view, widened by margin world units on each side.
	/// </summary>
	public static bool IsAlmostVisible(float margin, Vector3 position)
	{
		Camera cam = Camera.main;
		Vector3 viewport = cam.WorldToViewportPoint(position);
		float height = 2 * viewport.z * Mathf.Tan(cam.fieldOfView * 0.5f * Mathf.Deg2Rad);
		float width = height * cam.aspect;
		return viewport.z > 0
			&& viewport.x > -margin / width && viewport.x < 1 + margin / width
			&& viewport.y > -margin / height && viewport.y < 1 + margin / height;
	}
	
	protected bool RaycastArray(Vector3[] origins, Vector3 direction, float distance, LayerMask mask)
	{
		foreach(Vector3 origin in origins)
		{
			if(Physics.Raycast(origin, direction, distance, mask))
			{
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// A Unity plane faces along its local up axis, so that axis is turned toward the main camera.
	/// </summary>
	protected void UnityPlaneLookAtMainCam()
	{
		transform.LookAt(Camera.main.transform.position);
		transform.Rotate(90, 0, 0);
	}
}
