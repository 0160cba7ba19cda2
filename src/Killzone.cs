/*
 * A bad Thing that kills the player on collision, passing deathMessage unless it is empty. It also
 * raises the statToRaise counter by one unless that name is empty.
 */
using UnityEngine;

public class Killzone : Thing
{
    public string deathMessage = "You fell and hurt your knee.";
    public string statToRaise = "Knees hurt";

    protected void Awake()
    {
        // Set before base.Awake runs, so the base already sees the bad type.
        type = TypeOfThing.bad;
        
        base.Awake();
    }
    
    protected override void OnCollisionWithPlayer(ContactPoint contact, GameObject player)
    {
        base.OnCollisionWithPlayer(contact, player);
        
        Debug.Log("le player stays on le killzone");
        
        if(deathMessage != string.Empty)
        {
            PlayerScript.Die(deathMessage);
        }
        else
        {
            PlayerScript.Die();
        }
        
        if(statToRaise != string.Empty)
        {
            GlobalGameScript.GameData.RaiseStat(statToRaise, 1);
        }
    }
}
