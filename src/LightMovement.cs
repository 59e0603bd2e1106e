/*
 * Pushes a rigidbody forward while W is held and bounces it off walls. Each physics step casts a
 * short ray forward; on a hit, the heading is reflected about the wall normal. For
 * turnTimeThreshold seconds after a bounce, the rotation is eased toward the reflected direction.
 */
using UnityEngine;

public class LightMovement : MonoBehaviour 
{
    public LayerMask layerMask;

    private Rigidbody rigidbody;

    public float turnTimeThreshold;
    public float turnTimeSpeed;
    private float lastTimeChanged;
    private Quaternion nextWallRotation;

    public float forwardVelocity = 1500f;
	
	void Awake () 
    {
        rigidbody = GetComponent(typeof(Rigidbody)) as Rigidbody;
        // Setting the last bounce far in the past keeps the turn easing off until the first wall
        // hit.
        lastTimeChanged = Time.timeSinceLevelLoad - 1000.0f;
    }
	
	void FixedUpdate () 
    {
        if (Input.GetKey(KeyCode.W))
        {
            rigidbody.AddRelativeForce (new Vector3(0, 0, forwardVelocity), ForceMode.Force);
        }

        if (Time.timeSinceLevelLoad - lastTimeChanged < turnTimeThreshold)
        {
            rigidbody.rotation = Quaternion.Lerp(rigidbody.rotation, nextWallRotation, Time.deltaTime * turnTimeSpeed);
        }

        detectWall();
    }

    private void detectWall()
    {
        RaycastHit hit;
        var velocity = rigidbody.velocity.magnitude;

        bool didHit = Physics.Raycast(transform.position, transform.forward, out hit, 0.5f, layerMask, QueryTriggerInteraction.Ignore);

        if (didHit)
        {
            // Above a speed of 0.5, the velocity is sent along the reflection with the same
            // magnitude; slower bodies are simply stopped at the wall.
            if (velocity > 0.5f)
            {
                Vector3 reflection = Vector3.Reflect(transform.forward, hit.normal);
                lastTimeChanged = Time.timeSinceLevelLoad;
                nextWallRotation = Quaternion.LookRotation(reflection);
                rigidbody.velocity = reflection * velocity;
            }
            else
            {
                rigidbody.velocity = Vector3.zero;
            }
        }
    }

}
