/*
 * Tracks an enemy's position along an optional patrol curve and feeds its Animator. Each
 * LateUpdate pushes the light and sound suspicion levels. When a curve is set, it also raises
 * ReachedCurveVertex for one frame as the enemy first comes within 0.02 of a curve vertex. Awake
 * caches the spotlight's starting intensity and seeds currentDistanceAlongCurve from the closest
 * point on the curve.
 */
using UnityEngine;
using Curve;

public class RobotEnemy : MonoBehaviour 
{	


	//For establishing patrol curve
	public BGCurve curve;
	public float patrolSpeed = 1.0f;
	public float patrolRotateSpeed = 1.0f;
	public float patrolLookAroundRadius = 30f;
	public float patrolLookAroundSpeed = 1f;

	//the light and how it's status is shown
	public Light spotLight;
	public bool counterClockwise;
	public Color enabledColor;
	public Color disabledColor;

	[HideInInspector]
	public float soundSuspicionLevel;
	[HideInInspector]
	public float lightSuspicionLevel;

	//the eye of the enemy turns red or green when detecting player
	public MeshRenderer eyeRenderer;

	[HideInInspector]
	public float currentDistanceAlongCurve;

	public BGCurveBaseMath curveBaseMath { get; private set; }

	private Animator animator;

	private bool previousNearToVertex = false;

	[HideInInspector]
	public float defaultSpotLightIntensity;

	[HideInInspector]
	public bool canPatrol;

	void Awake()
	{
		defaultSpotLightIntensity = spotLight.intensity;

		// Without a curve, vertex checks are skipped, but the animator floats are still set each
		// frame.
		if(curve == null)
		{
			canPatrol = false;
		}
		else
		{
			canPatrol = true;
			BGCurveBaseMath.Config config = new BGCurveBaseMath.Config(BGCurveBaseMath.Fields.PositionAndTangent);
			curveBaseMath = new BGCurveBaseMath(curve, config);
			curveBaseMath.CalcPositionByClosestPoint(transform.position, out currentDistanceAlongCurve, false, false); //update the values just in case
		}

		animator = GetComponent(typeof(Animator)) as Animator;
	}

	void LateUpdate()
	{
		if(canPatrol)
			setVertexReachedParam();
		
		animator.SetFloat("SuspicionLevelLight", lightSuspicionLevel);
		animator.SetFloat("SuspicionLevelSound", soundSuspicionLevel);
	}

	private void setVertexReachedParam()
	{
		bool isNearToVertexNow;
		float dist = getNearestVertexDistance();

		if(dist < 0.02f)
		{
			isNearToVertexNow = true;
		}
		else
		{
			isNearToVertexNow = false;
		}

		// Rising edge only: the bool is true on the first frame inside the 0.02 range and false on
		// later frames, even while the enemy stays there.
		if(!previousNearToVertex && isNearToVertexNow)
		{
			animator.SetBool("ReachedCurveVertex", true);
		}
		else
		{
			animator.SetBool("ReachedCurveVertex", false);
		}

		previousNearToVertex = isNearToVertexNow;
	}

	private float getNearestVertexDistance()
	{

		// Measures to both ends of the section that holds the current distance. A section starting
		// at 10 with length 5, at distance 14.99, gives 4.99 and 0.01, so 0.01 is returned.
		int sectionInd = curveBaseMath.CalcSectionIndexByDistance(currentDistanceAlongCurve);

		BGCurveBaseMath.SectionInfo section = curveBaseMath.SectionInfos[sectionInd];

		float startVertexDist = section.DistanceFromStartToOrigin;
		float endVertexDist = section.DistanceFromStartToOrigin + section.Distance;

		float fromStartDist = currentDistanceAlongCurve - startVertexDist;
		float fromEndDist   = currentDistanceAlongCurve - endVertexDist;

		fromStartDist = (fromStartDist<0)?-fromStartDist : fromStartDist;
		fromEndDist   = (fromEndDist<0)? -fromEndDist : fromEndDist;

		if(fromStartDist<fromEndDist)
		{
			return fromStartDist;
		}
		else
		{
			return fromEndDist;
		}
	}

}
