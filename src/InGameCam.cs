/*
 * Drives a following camera and plays show and hide animations on a child named Newspaper. While
 * follow is set, each frame hands the SmoothCamera base a position and a look-at point built from
 * the target. Start seeds the base's previous positions and smoothing times before base.Start
 * runs. The target's name decides how the view adapts: a Player adds look-ahead along its
 * direction, and a FloatBetweener changes the camera distance.
 */
using UnityEngine;

public class InGameCam : SmoothCamera
{
    protected float smoothTime = 0.3f;
    
    public bool follow;
    public Transform target;
    
    public float camDistFromTarget = 7.5f;
    public float lookAheadOfTarget = 3.5f;
    public float camPosAboveTarget = 1.6f;
    public float camLookAtAboveTarget = 0.2f;
    
    public float dynamicMinCamDistFromTarget = 7.5f;
    public float dynamicMaxCamDistFromTarget = 20f;
    
    protected float xVel;
    protected float yVel;
    protected float zVel;
    
    protected Transform newspaper;
    
    protected void Start()
    {
        newspaper = transform.FindChild("Newspaper");
        
        PreviousLookAtPosition = target.position;
        PreviousPosition = transform.position;

        // With the default smoothTime, general look-at smoothing is 0.15, while the X look-at and
        // the position smoothing use the full 0.3.
        SmoothLookAtTime = smoothTime / 2f;
        SmoothLookAtTimeX = SmoothPosTime = smoothTime;

        base.Start();
    }
    
    private void Update()
    {
        if(follow)
        {
            // position
            float dirMultiplier = 0;
            
            // A target with any other name keeps dirMultiplier at 0, so there is no look-ahead and
            // camDistFromTarget stays unchanged.
            switch(target.name)
            {
            case "Player":
                dirMultiplier = (int)target.GetComponent<Player>().Direction;
                break;
                
            case "FloatBetweener":
                // Clamps 1.2 times the gap into the dynamic range. A gap of 10 gives 12, a gap of
                // 5 gives 6 and is raised to 7.5, and a gap of 30 gives 36 and is capped at 20.
                camDistFromTarget = Mathf.Max(dynamicMinCamDistFromTarget, Mathf.Min(dynamicMaxCamDistFromTarget, target.GetComponent<FloatBetweener>().DistanceBetween * 1.2f));
                break;
            }
            
            float x = target.position.x + lookAheadOfTarget * dirMultiplier;
            
            SmoothSetPosition(new Vector3(x, target.position.y + camPosAboveTarget, target.position.z + camDistFromTarget));
            SmoothLookAtPosition(new Vector3(x, target.position.y + camLookAtAboveTarget, target.position.z));
        }
    }

    public void ShowNewspaper()
    {
        newspaper.animation.Play("NewspaperShow");
    }

    public void HideNewspaper()
    {
        newspaper.animation.Play("NewspaperHide");
    }
}
