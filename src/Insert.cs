/*
 * Keeps this object at the camera's x and y and swings its z along a sine toward the camera while
 * turning it about y, then destroys it. If no object named MainCamera exists, Start destroys it at
 * once.
 */
using UnityEngine;

public class Insert : GameLogicObject
{
    protected float time = 0;
    
    public float zoomSpeed = 7;
    public int zoomCycles = 2;
    public float rotateDegrees = 2;
    
    protected Vector3 startPos = Vector3.zero;
    protected GameObject camera;
    
    protected float endTime;
    
    protected void Start()
    {
        startPos = transform.position;
        
        camera = GameObject.Find("MainCamera"); 
       
        // With zoomSpeed 7 and zoomCycles 2, one cycle is 2π/7 ≈ 0.898 s, and two cycles are ≈
        // 1.795 s. Adding a quarter cycle of ≈ 0.224 s gives ≈ 2.02 s, which ends at the sine's
        // peak, 95% of the way to the camera.
        endTime = (2 * Mathf.PI) / zoomSpeed;
        endTime = endTime * zoomCycles;
        endTime = endTime + ((Mathf.PI/2) / zoomSpeed);
        
        if(camera == null) Destroy(gameObject);
    }
    
    private void Update()
    {
        if(camera != null)
        {
            Vector3 camPos = camera.transform.position;
            float newZ = startPos.z + (camPos.z - startPos.z) * 0.95f * Mathf.Sin(time * zoomSpeed);
            transform.position = new Vector3(camPos.x, camPos.y, newZ);
            
            // Rotation is a fixed step per frame, so the total angle depends on frame rate. The
            // object turns one way for the first half of endTime and back for the second half.
            if(time < endTime * 0.5)
            {
                transform.Rotate(new Vector3(0,rotateDegrees * 2,0));
            }
            else
            {
                transform.Rotate(new Vector3(0,-rotateDegrees * 2,0));                
            }
            
            time += Time.deltaTime;
            
            if(time > endTime) Destroy(gameObject);
        }
    }
}
