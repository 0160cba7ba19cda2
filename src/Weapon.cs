using UnityEngine;


public abstract class Weapon : Thing
{
    protected bool mayHurt = true;

    //Moves our weapon horizontally.
	public float speed = 3f;

	protected override void OnBecameInvisible()
	{
		base.OnBecameInvisible();
		
		// Weapons are removed 0.35 seconds after leaving view.
		DestroyObject(gameObject,0.35f);
	}

	//Hurts whatever we hit, if needed
	public virtual void Hurt(GameObject hitObject)
	{
		if(mayHurt)
		{
			Enemy enemyScript = hitObject.GetComponent<Enemy>();
			if(enemyScript != null)
			{
				enemyScript.StartCoroutine("Hurt", 1);
				// Only the first enemy struck is hurt; later calls do nothing.
				mayHurt = false;
			}
		}
	}
}
