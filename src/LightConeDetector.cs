/*
 * Sizes a trigger volume to fit a spot light's range and angle. While a collider stays inside that
 * volume, it sets the parent enemy's light suspicion from two things: whether the enemy has a
 * clear line to the collider, and how far the collider lies off the enemy's forward axis.
 */
using UnityEngine;

public class LightConeDetector : MonoBehaviour 
{
	public RobotEnemy parentEnemy;

	public LayerMask layerMask;
	/// <summary>
	/// When set, the cone is resized every frame to follow changes to the light's range or angle;
	/// otherwise it is sized once in Awake.
	/// </summary>
	public bool isDynamic;

	public Light coneLight;

	void Awake () 
	{
		calculateTriggerCone ();
	}

	void Update () 
	{
		if (isDynamic) 
		{
			calculateTriggerCone ();
		}
	}

	void calculateTriggerCone()
	{
		float range = coneLight.range;
		float z = (range * 1750) / 17.5f;
		float spotAngle = coneLight.spotAngle;
		float r = (spotAngle * 700f * range) / 357f;
		transform.localScale = new Vector3 (r, r, z);

	}

	void OnTriggerStay(Collider collider)
	{
		Debug.Log ("Cone Death");
		float distanceFromParentToCollider = Vector3.Distance(parentEnemy.transform.position, collider.transform.position);
		RaycastHit hit;
		bool didHit = Physics.Raycast (
			              parentEnemy.transform.position,
			              collider.transform.position - parentEnemy.transform.position, 
			              out hit, 
			              distanceFromParentToCollider, 
			              layerMask,
			              QueryTriggerInteraction.Ignore);
		if (didHit) 
		{
			if (hit.collider == collider) 
			{
				Vector3 parentToColliderVector = collider.transform.position - parentEnemy.transform.position;
				float angle = Vector3.Angle (parentEnemy.transform.forward, parentToColliderVector.normalized);
				// Suspicion is 1 dead ahead and drops with the angle: 10 degrees gives 0.5 and 30
				// degrees gives 0.25.
				parentEnemy.lightSuspicionLevel = 1 / ((angle / 10) + 1);
			} 
			else 
			{
				// Another object on the layer mask blocks the line of sight, so suspicion is
				// cleared.
				parentEnemy.lightSuspicionLevel = 0;
			}		
		} 
		else 
		{
			Debug.Log ("Shouldn't happen for cone detector");
		}
	}
}
