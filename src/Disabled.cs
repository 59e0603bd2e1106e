using UnityEngine;

public class Disabled : StateMachineBehaviour {

	// OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		// Clears the flag as soon as the state is entered, so setting it works as a one-shot
		// request.
		animator.SetBool("Disabled", false);

		RobotEnemy robotEnemy = animator.GetComponent(typeof(RobotEnemy)) as RobotEnemy;
		Light spotLight = robotEnemy.spotLight;
		
		// Both fades start from the current intensity and colour, so cutting into a running fade
		// carries on from where it is instead of jumping.
		LeanTween.value(animator.gameObject, spotLight.intensity, 0f, 1f)
			.setOnUpdate( (float val) => {
				spotLight.intensity = val;
			});
		LeanTween.value(animator.gameObject, 0f, 1f, 1f)
			.setOnUpdate( (float val) => {
				// Reading .material gives this renderer its own material copy, so only this
				// robot's eye changes colour.
				robotEnemy.eyeRenderer.material.SetColor ("_EmissionColor", Color.Lerp(robotEnemy.enabledColor, robotEnemy.disabledColor, val));
			})
			.setEase(LeanTweenType.easeOutSine);
	}

	// OnStateExit is called when a transition ends and the state machine finishes evaluating this state
	public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		RobotEnemy robotEnemy = animator.GetComponent(typeof(RobotEnemy)) as RobotEnemy;
		Light spotLight = robotEnemy.spotLight;
		
		LeanTween.value(animator.gameObject, spotLight.intensity, robotEnemy.defaultSpotLightIntensity, 1f)
			.setOnUpdate( (float val) => {
				spotLight.intensity = val;
			});
		LeanTween.value(animator.gameObject, 0f, 1f, 1f)
			.setOnUpdate( (float val) => {
				robotEnemy.eyeRenderer.material.SetColor ("_EmissionColor", Color.Lerp(robotEnemy.disabledColor, robotEnemy.enabledColor, val));
			})
			.setEase(LeanTweenType.easeOutSine);
	}
}
