/*
 * Moves the object along the enemy's curve each frame. It eases a stored distance toward a target
 * 0.2 units away, places the object at that curve point at its own height, and turns it toward the
 * direction of travel. Closed curves loop one way; open curves are run back and forth, with the
 * increasing flag marking the current leg.
 */
using UnityEngine;

public class Patrol : MonoBehaviour
{
    private RobotEnemy robotEnemy;

    private bool increasing = true;

    private void Awake()
    {
        robotEnemy = GetComponent(typeof(RobotEnemy)) as RobotEnemy;
    }
    void Update()
    {
        var curveMath = robotEnemy.curveBaseMath;

        var nextDistance = getNextDistance();

        // The wrapping lerp lets a closed curve cross its seam at zero without sweeping back over
        // the whole length.
        robotEnemy.currentDistanceAlongCurve = lerpWrapped(
			robotEnemy.currentDistanceAlongCurve,
			nextDistance, 
			robotEnemy.curveBaseMath.GetDistance(), 
			Time.deltaTime * robotEnemy.patrolSpeed);

        Vector3 tangent;
        var result = curveMath.CalcPositionAndTangentByDistance(robotEnemy.currentDistanceAlongCurve, out tangent, false);
        transform.position = new Vector3(result.x, transform.position.y, result.z);
		
		// The tangent points toward growing distance, so it is reversed whenever the object is
		// heading toward smaller distance.
		if (increasing == robotEnemy.counterClockwise) {
			tangent = -tangent;
		}

        transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.LookRotation(tangent), Time.deltaTime * robotEnemy.patrolRotateSpeed);
    }

	private float getNextDistance()
	{
		float nextDistance = 0.0f;
        if (robotEnemy.curve.Closed)
        {
			// Adding the full length before the modulo keeps the result non-negative: on a 10-unit
			// loop at 0.1 going counterclockwise, (0.1 - 0.2 + 10) % 10 = 9.9.
			nextDistance = (robotEnemy.currentDistanceAlongCurve +
                (robotEnemy.counterClockwise ? -1 : 1) * 0.2f + robotEnemy.curveBaseMath.GetDistance()) 
                % robotEnemy.curveBaseMath.GetDistance();
        }
        else if (increasing)
        {
            float distanceToEnd = robotEnemy.currentDistanceAlongCurve - (robotEnemy.counterClockwise ? 0 : robotEnemy.curveBaseMath.GetDistance());
            distanceToEnd = (distanceToEnd < 0) ? -distanceToEnd : distanceToEnd;
            // Within 0.015 of the end of the current leg, the direction flips for the next frame's
            // target.
            if (distanceToEnd < 0.015f)
            {
                increasing = false;
            }
            nextDistance = robotEnemy.currentDistanceAlongCurve + (robotEnemy.counterClockwise ? -1 : 1) * 0.2f;
            if (nextDistance > robotEnemy.curveBaseMath.GetDistance())
            {
                nextDistance = robotEnemy.curveBaseMath.GetDistance();
            }
            else if (nextDistance < 0)
            {
                nextDistance = 0;
            }
        }
        else
        {
            float distanceToEnd = robotEnemy.currentDistanceAlongCurve - (robotEnemy.counterClockwise ? robotEnemy.curveBaseMath.GetDistance() : 0);
            distanceToEnd = (distanceToEnd < 0) ? -distanceToEnd : distanceToEnd;
            if (distanceToEnd < 0.015f)
            {
                increasing = true;
            }
            nextDistance = robotEnemy.currentDistanceAlongCurve + (robotEnemy.counterClockwise ? -1 : 1) * -0.2f;
            if (nextDistance > robotEnemy.curveBaseMath.GetDistance())
            {
                nextDistance = robotEnemy.curveBaseMath.GetDistance();
            }
            else if (nextDistance < 0)
            {
                nextDistance = 0;
            }
        }

		return nextDistance;
	}

	private float lerpWrapped(float a, float b, float distance, float time)
	{
		// Distances become degrees so LerpAngle takes the shorter way round: on a 10-unit curve,
		// 9.9 to 0.1 becomes 356.4 to 3.6 and moves forward through 0.
		float a360 = a * 360.0f / distance;
		float b360 = b * 360.0f / distance;
		float lerpResult = Mathf.LerpAngle(a360, b360, time);
		lerpResult *= distance / 360.0f;
		lerpResult = Mathf.Repeat(lerpResult, distance);
		return lerpResult;
	}
}
