/*
 * Locks and hides the cursor on Awake. Each physics step then applies torque about the world up
 * axis, equal to horizontal mouse movement times rotationSensitivity.
 */
using UnityEngine;

public class PlayerRotator : MonoBehaviour 
{
	private Rigidbody rigidbody;

	public float rotationSensitivity = 1;

	public float rotationSpeed = 10;

	void Awake()
	{
		rigidbody = GetComponent(typeof(Rigidbody)) as Rigidbody;

		Cursor.lockState = CursorLockMode.Locked;
		Cursor.visible = false;
	}

	void FixedUpdate()
	{
	
		float mouseHorizontal = Input.GetAxis("Mouse X");//Get horizontal mouse movement

		rigidbody.AddTorque(0, mouseHorizontal * rotationSensitivity,0);
	}

}
