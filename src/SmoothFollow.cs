using UnityEngine;

public class SmoothFollow : MonoBehaviour
{
	public Transform target;
	public float height;
	public float distance = 3.0f;
	public float heightDamping = 20.0f;
	public float rotationDamping = 8.0f;
	public bool lookAt = true;
	
	/// <summary>
	/// LateUpdate runs after the target has moved this frame. Only the target's yaw and height are
	/// followed; its pitch and roll are ignored.
	/// </summary>
	void LateUpdate () 
	{
		// Early out if we don't have a target
		if (!target)
			return;
		
		// LerpAngle takes the short way round (350 to 10 turns 20 degrees). The factor is damping
		// * deltaTime: height 20 at 60 fps closes a third of the gap per frame.
		float wantedRotationAngle = target.eulerAngles.y;
		float wantedHeight = target.position.y + height;
		
		float currentRotationAngle = transform.eulerAngles.y;
		float currentHeight = transform.position.y;
		
		// Damp the rotation around the y-axis
		currentRotationAngle = Mathf.LerpAngle( currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);
		
		// Damp the height
		currentHeight = Mathf.Lerp( currentHeight, wantedHeight, heightDamping * Time.deltaTime );
		
		// Convert the angle into a rotation
		Quaternion currentRotation = Quaternion.Euler( 0, currentRotationAngle, 0 );
		
		// Set the position of the camera on the x-z plane to:
		// distance meters behind the target
		transform.position = target.position;
		transform.position -= currentRotation * Vector3.forward * distance;
		
		// Set the height of the camera
		Vector3 final = transform.position;
		// The height is damped on its own, so it replaces the target's y.
		final.y = currentHeight;
		transform.position = final;
		
		// Always look at the target
		if (lookAt)
			transform.LookAt(target.position);
	}
}
