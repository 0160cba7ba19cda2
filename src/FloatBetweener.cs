using UnityEngine;

/// <summary>
/// Keeps this object between object1 and object2. x is weighted by bias, while y and z always use
/// the midpoint.
/// </summary>
public class FloatBetweener : MonoBehaviour
{

    /// <summary>
    /// Optional, if you don't supply it the position of object2 is used instead
    /// </summary>
    public GameObject object1; 

    /// <summary>
    /// Optional, if you don't supply it the position of object1 is used instead
    /// </summary>
    public GameObject object2;

    /// <summary>
    /// Defines how close object follows each supplied object. (50 will be right inbetween)
    /// </summary>
    public float bias = 50;

    //state
    protected Vector3 pos1;
    protected Vector3 pos2;

    public float DistanceBetween
    {
        get 
        {
            if (object1 != null && object2 != null)
            {
                return Vector3.Distance(object1.transform.position, object2.transform.position);
            }
            // Returns 0 when either object is missing.
            return 0;
        }
    }

    private void Update()
    {
        if (object1 != null)
        {
            pos1 = object1.transform.position;
            // With one object missing, both positions collapse onto the present one.
            if (object2 == null) pos2 = pos1;
        }
        if (object2 != null)
        {
            pos2 = object2.transform.position;
            if (object1 == null) pos1 = pos2;
        }

        // bias is object1's percent weight on x. With bias 75, x1=0 and x2=100, the result is 25.
        transform.position = new Vector3(pos1.x * bias / 100 + pos2.x * (1 - bias / 100),
            (pos1.y + pos2.y) / 2,
            (pos1.z + pos2.z) / 2);


    }
}
