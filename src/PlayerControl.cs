/*
 * Each physics step while W is held pushes the rigidbody along its local forward with force 1500.
 */
using UnityEngine;

public class PlayerControl : MonoBehaviour 
{
	private Rigidbody RB;

	void Awake()
	{
		RB = GetComponent(typeof(Rigidbody)) as Rigidbody;
	}

	void FixedUpdate()
	{
		//to forward
		if(Input.GetKey(KeyCode.W))
		{
			RB.AddRelativeForce(new Vector3 (0,0,1500));
		}
	}

}
