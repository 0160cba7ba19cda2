/*
 * When a Weapon-tagged collider stays in this trigger while the hitbox is almost visible, the hit
 * goes to thingObject's Thing.
 */
using UnityEngine;

public class Hitbox : GameLogicObject
{
    public GameObject thingObject;
    
    protected void OnTriggerStay(Collider collider) {
        bool isVisible = IsAlmostVisible(Mathf.Max(base.collider.bounds.extents.x, base.collider.bounds.extents.y, base.collider.bounds.extents.z));
        if (isVisible && collider.gameObject.tag == "Weapon") {
			Thing thing = thingObject.GetComponent<Thing>();
			thing.Hit(collider.gameObject);
        }
    }
}
