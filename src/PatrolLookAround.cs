using UnityEngine;

public class PatrolLookAround : StateMachineBehaviour {

	// OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		(animator.GetComponent(typeof(LookAround)) as LookAround).enabled = true;
	}

	// OnStateExit is called when a transition ends and the state machine finishes evaluating this state
	override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		(animator.GetComponent(typeof(LookAround)) as LookAround).enabled = false;
	}
}
