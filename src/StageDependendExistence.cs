/*
 * Once global init completes, checks the current stage against two bounds, where -1 disables a
 * bound. For example, removeAfterStage 3 destroys the object from stage 4 on. If the object isn't
 * destroyed, the component disables itself so the check runs only once.
 */
using UnityEngine;

public class StageDependendExistence : GameLogicObject {
	
	protected bool destroyOK = false;
	public int removeBeforeStage = -1;
	public int removeAfterStage = -1;
	
	void Update () {
		if (GlobalGameScript.InitComplete)
		{
			if (removeAfterStage != -1 && removeAfterStage < GlobalGameScript.GameData.Stage)
			{
				destroyOK = true;
			}
			
			if (removeBeforeStage != -1 && removeBeforeStage > GlobalGameScript.GameData.Stage)
			{
				destroyOK = true;
			}
				
			if (destroyOK)
			{
				Destroy(gameObject);
			}
			else
			{
				GetComponent<StageDependendExistence>().enabled = false;
			}
		}
	}
}
