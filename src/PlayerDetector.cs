using UnityEngine;

/// <summary>
/// Simple class for players who come in sights of completely different objects.
/// </summary>
public class PlayerDetector : MonoBehaviour {
	protected SphereCollider sphereCollider;
	
	protected float detectionRadius;
	
	protected bool isStaying = false;
	
	protected bool hasExited = false;
	
	protected GameObject parent;
	
	private void Start(){
		// Add sphere collider
		sphereCollider = gameObject.AddComponent("SphereCollider") as SphereCollider;
		sphereCollider.isTrigger = true;
	}
	
	private void Update(){
		// The radius is applied each frame, so DetectionRadius may be changed at any time.
		sphereCollider.radius = detectionRadius;
		
		// Place the object correctly at the given parent position
		if(parent != null){
			transform.position = parent.transform.position;
		}
	}
	
	private void OnTriggerExit(Collider collider){
		// Matches the player by object name, so the player object must be named "Player".
		if(collider.name == "Player"){
			hasExited = true;
			isStaying = false;
		}
	}
	
	private void OnTriggerStay(Collider collider){
		if(collider.name == "Player"){
			isStaying = true;
			hasExited = false;
		}
	}
	
	public float DetectionRadius{
		get { return detectionRadius; }
		set { detectionRadius = value; }
	}
	
	public bool IsStaying{
		get { return isStaying; }
		set { isStaying = value; }
	}
	
	public bool HasExited{
		get { return hasExited; }
		set { hasExited = value; }
	}
	
	public GameObject Parent{
		get { return parent; }
		set { parent = value; }
	}
}
