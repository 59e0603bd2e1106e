/*
 * Moves the player with continuous relative forces from W, A and D. It keeps the object on the
 * PlayerSound layer only while the component is enabled and returns it to the Player layer when
 * the component is disabled.
 */
using UnityEngine;

public class SoundMovement : MonoBehaviour 
{
	private Rigidbody rigidbody;

    int playerLayer;
    int playerSoundLayer;


	public float forwardVelocity = 800.0f;
	public float sideVelocity = 800.0f;

    void Awake()
	{
        playerLayer = LayerMask.NameToLayer("Player");
        playerSoundLayer = LayerMask.NameToLayer("PlayerSound");

		rigidbody = GetComponent(typeof(Rigidbody)) as Rigidbody;
	}

    /// <summary>
    /// Awake runs before OnEnable, so the layer indices are already resolved when this first
    /// applies.
    /// </summary>
    void OnEnable()
    {
        gameObject.layer = playerSoundLayer;
    }

    void OnDisable()
    {
        gameObject.layer = playerLayer;
    }

	void FixedUpdate()
	{
		//to forward
		if(Input.GetKey(KeyCode.W))
		{
			
			rigidbody.AddRelativeForce(new Vector3 (0,0,forwardVelocity),ForceMode.Force);
		}
		
		//to left
		if(Input.GetKey(KeyCode.A))
		{
			rigidbody.AddRelativeForce(new Vector3 (-sideVelocity,0,0),ForceMode.Force);
		}
		
		//to right
		if(Input.GetKey(KeyCode.D))
		{
			rigidbody.AddRelativeForce(new Vector3 (sideVelocity,0,0),ForceMode.Force);
		}
	}

}
