/*
 * Accepts letters: each weapon that hits it is recorded once, reported to the delivery level
 * script and destroyed, earning a point. Once holds reaches capacity, FixedUpdate turns it into a
 * non-kinematic trigger and Fly pushes it upward every physics step. Staying in a trigger with the
 * environment then breaks it apart with effects, points and stats.
 */
using UnityEngine;
using System.Collections.Generic;

public class Mailbox : Thing
{
	protected List<GameObject> holds = new List<GameObject>();
	public int capacity = 3;
	
	protected bool flyInit = false;
	protected GameObject smoke = null;
	
	
	protected void Awake()
	{
		this.type = TypeOfThing.good;
		base.Awake();
	}
	
	protected void FixedUpdate()
	{
		base.FixedUpdate();
		
		if (holds.Count >= capacity)
		{
			collider.isTrigger = true;
			rigidbody.isKinematic = false;
			
			Fly();
		}
	}
	
	public override void Hit(GameObject weapon)
	{
		base.Hit(weapon);
		Debug.Log("HIT!");
		InsertThingEffect(weapon.transform.position);
		Hold(weapon);
		Destroy(weapon);
		
		LeaveOnomatopoeia("1 points!", 0.2f);
		GlobalGameScript.AddPoints(1);
		GlobalGameScript.IncrementAchievement("ACHIEVEMENT_ID_LETTERS_DELIVERED",1);
	}
	
	protected override void OnTriggerStayWithEnvironment(Collider environment)
	{
		base.OnTriggerStayWithEnvironment(environment);
		
		// Unparenting keeps the smoke from going away with the mailbox's own object.
		smoke.transform.parent = null;
		smoke.transform.position = transform.position;
		
		Instantiate(Resources.Load("Effects/MailboxPieces"), transform.position, Quaternion.identity);
		Instantiate(Resources.Load("Effects/PaperPieces"), transform.position, Quaternion.identity);
		LeaveOnomatopoeia("1 points!", 0.2f);
		GlobalGameScript.AddPoints(1);
		GlobalGameScript.GameData.RaiseStat("Mailboxes destroyed", 1);
		GlobalGameScript.IncrementAchievement("ACHIEVEMENT_ID_MAILBOXES_DESTROYED", 1);
		
		DestroyButKeepSound();
	}
	
	protected bool Hold(GameObject gameObject)
	{
		bool heldSomething = false;
		
		// Contains stops the same object being counted twice; the cast below requires the current
		// level script to be a LevelScriptDelivery.
		if (!holds.Contains(gameObject))
		{
			GlobalGameScript.GoodSounds.Play();
			holds.Add(gameObject);
			((LevelScriptDelivery)GlobalGameScript.CurrentLevelScript).Deliver();
			
			heldSomething = true;
		}
		
		return heldSomething;
	}
	
	protected void Fly()
	{
		rigidbody.AddRelativeForce(new Vector3(0,40,0));
		// Only the first call starts the sound, the smoke parented to the mailbox, and a spin
		// whose z sign follows the player's direction; later calls only add force.
		if (!flyInit)
		{
			whateverSoundPlayer.Play();
			
			smoke = Instantiate(Resources.Load("Effects/Smoke"), transform.position, Quaternion.identity) as GameObject;
			smoke.transform.parent = transform;
			
			rigidbody.angularVelocity = new Vector3(0, 10, 20 * (-(int)PlayerScript.Direction));
			
			flyInit = true;
		}
	}
}
