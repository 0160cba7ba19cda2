/*
 * Starts the current level's finish sequence coroutine on every physics step that the player
 * object stays inside this trigger.
 */
using UnityEngine;


public class FinishArea : GameLogicObject
{
    protected void OnTriggerStay(Collider collider)
    {
        if (collider.gameObject == PlayerObject)
        {
            StartCoroutine(GlobalGameScript.CurrentLevelScript.FinishSequence());
        }    
    }
}
