/*
 * Orbits the camera around a target from mouse movement, with scroll-wheel zoom and pitch limits;
 * setting Block freezes it.
 */
using UnityEngine;

public class CameraCtrl : MonoBehaviour 
{
	public Transform target;
	public Transform Torso;
	public float targetHeight = 2.0f;
	public float distance = 2.8f;
	public float maxDistance = 10.0f;
	public float minDistance = 0.5f;
	public float xSpeed = 250.0f; 
	public float ySpeed = 120.0f;
	public float yMinLimit = -40f;
	public float yMaxLimit = 80f;
	public float zoomRate = 20.0f;
	public float rotationDampening = 3.0f;
	
	
	float x = 0.0f;
	float y = 0.0f;
	
	public bool isTalking;
	
	public bool Block;
	public float X_Rotation;
	public float z_Rotation;
	
	
	// Use this for initialization
	public void Start () 
	{
		Vector3 angles = transform.eulerAngles;
        x = angles.y;
        y = angles.x;
    }


	
	public void LateUpdate () 
	{
		if(!Block)
		{
			if (!target)
				return;
				
			// Mouse input is scaled per frame, not by deltaTime, so turn speed follows frame rate.
			x += Input.GetAxis("Mouse X") * xSpeed * 0.02f;
	        y -= Input.GetAxis("Mouse Y") * ySpeed * 0.02f;
	        // Zoom scales with the current distance, so each wheel step changes it by a similar
	        // proportion near or far.
	        distance -= Input.GetAxis("Mouse ScrollWheel")*Time.deltaTime * zoomRate*Mathf.Abs(distance);
	        distance = Mathf.Clamp(distance, minDistance, maxDistance);
	        y = ClampAngle(y, yMinLimit, yMaxLimit);
	        Quaternion rotation = Quaternion.Euler(y, x, 0);
	        transform.rotation = rotation;
	        // Backs off along the view direction from the target, then raises the camera by
	        // targetHeight, since subtracting the negative offset adds it.
	        Vector3 position = target.position - (rotation * Vector3.forward * distance + new Vector3(0.0f, -targetHeight, 0));
	        transform.position = position;
		}
	} 
	
	public static float ClampAngle(float angle, float min, float max) 
	{
		if (angle < -360f)
			angle += 360f;
		
		if (angle > 360f)
			angle -= 360f;
		
		return Mathf.Clamp(angle, min, max);
	}
}
