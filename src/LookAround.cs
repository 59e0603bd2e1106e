/*
 * Sweeps the object's rotation back and forth about the world up axis, between plus and minus the
 * enemy's patrolLookAroundRadius degrees, at a rate set by patrolLookAroundSpeed.
 */
using UnityEngine;

public class LookAround : MonoBehaviour
{
	public RobotEnemy robotEnemy;

	private Quaternion rightRotationLimit;
	private Quaternion leftRotationLimit;

    private bool rightToLeft;
	
	void OnEnable()
	{
		// The limits are recomputed on every enable, so a changed radius takes effect the next
		// time the component is switched on.
		rightRotationLimit = Quaternion.AngleAxis(robotEnemy.patrolLookAroundRadius, Vector3.up);
		leftRotationLimit = Quaternion.AngleAxis(-robotEnemy.patrolLookAroundRadius, Vector3.up);
	}
	
	// Update is called once per frame
	void Update () 
	{
        // Direction flips within 4 degrees of a limit, because Lerp with a step below 1 only
        // approaches its target and never reaches it exactly.
        if (Quaternion.Angle(rightRotationLimit, transform.rotation) < 4f)
        {
            rightToLeft = true;
        }
        else if (Quaternion.Angle(leftRotationLimit, transform.rotation) < 4f)
        {
            rightToLeft = false;
        }

        if (rightToLeft)
        {
            transform.rotation = Quaternion.Lerp(
                transform.rotation, 
                leftRotationLimit, 
                Time.deltaTime * robotEnemy.patrolLookAroundSpeed / 10.0f);
        }
        else
        {
            transform.rotation = Quaternion.Lerp(
                transform.rotation, 
                rightRotationLimit, 
                Time.deltaTime * robotEnemy.patrolLookAroundSpeed / 10.0f);
        }
	}
}
