using UnityEngine;

/// <summary>
/// This class alone is required because the "hurt droppable things"-variant crashed due to the missing non-trigger collider on players
/// </summary>
[RequireComponent(typeof(BoxCollider))]
public class PlayerHead : MonoBehaviour {
  protected void OnTriggerStay(Collider collider) {
    Thing thing = collider.GetComponent<Thing>();
    
    if(thing != null){
      // Things get this non-trigger head collider, because the player collider alone made them
      // fail.
      collider.GetComponent<Thing>().FakeTriggerStay(this.collider); // The passed collider is a non-trigger collider, that's why *this.collider* will be passed
    }
  }
}
