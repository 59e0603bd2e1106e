/*
 * Reverts any rotation that puts this object's signed yaw, measured against the player's forward,
 * outside the lower and upper limits, restoring the last rotation that passed.
 */
using UnityEngine;

public class RotationRestricter : MonoBehaviour 
{

	public Transform playerTransform;

	public float lowerRotationLimit;
	public float upperRotationLimit;

	private Quaternion previousRotation;

	void Awake()
	{
		previousRotation = transform.rotation;
	}
	
	void LateUpdate()
	{
		Vector3 forward = Vector3.ProjectOnPlane(transform.forward, Vector3.up);

		float currAngleY = Vector3.Angle (forward,playerTransform.forward);

		Debug.Log ("angle " + currAngleY);


		// The cross product's y is negative when the player faces to the left of this flattened
		// forward, so the angle turns negative there. With limits -30 and 30, an angle of 40 is
		// reverted.
		if (Vector3.Cross(forward, playerTransform.forward).y < 0)
			currAngleY = -currAngleY;

        if (currAngleY < lowerRotationLimit || currAngleY > upperRotationLimit)
        {
            transform.rotation = previousRotation;
        }

        previousRotation = transform.rotation;
	}

}
