/*
 * Moves this object toward a point held in the player's local frame and matches the player's yaw,
 * both in LateUpdate and while gizmos are drawn.
 */
using UnityEngine;

public class CharacterFollower : MonoBehaviour
{
    public Transform playerTransform;

    public Vector3 characterOffset;

    public float followSpeed = 15f;
    public float rotationFollowSpeed = 15f;

    public LayerMask layerMask;

	public float minSpeed = 10.0f;
	public float maxSpeed = 30.0f;

    void LateUpdate()
    {
        lookAtObject();
        followObject();
    }

    void OnDrawGizmos()
    {
        followObject();
        lookAtObject();
    }

    void followObject()
    {
        Vector3 newForward = playerTransform.forward * characterOffset.z;
        Vector3 newRight = playerTransform.right * characterOffset.x;
        Vector3 newUp = playerTransform.up * characterOffset.y;

        // Offset components run along the player's own axes, so (0, 2, -5) means 2 along its up
        // and 5 behind it.
        Vector3 newOffset = newForward + newRight + newUp;

        Vector3 newCoordinates = playerTransform.position + newOffset;

        Debug.DrawLine(playerTransform.position, newCoordinates, Color.red);

        // Lerp clamps its factor to 1, so with followSpeed 15 a quarter of the gap closes per
        // frame at 60 fps, and below 15 fps the object snaps straight to the target.
        transform.position = Vector3.Lerp(transform.position, newCoordinates, Time.deltaTime * followSpeed);
    }

   

    void lookAtObject()
    {
        transform.rotation = Quaternion.Euler(new Vector3(transform.eulerAngles.x, playerTransform.eulerAngles.y, transform.eulerAngles.z));
    }
}
