using UnityEngine;

/// <summary>
/// The hero shown in a menu: held still, plays Victory once and then stands in Idle.
/// </summary>
public class FsmManikin : FsmBase {

	public override FsmState state { get { return FsmState.Manikin; } }

	public override void Enter() {
		unit.Velocity = Vector3.zero;
		unit.SetKinematic(true);
		unit.EndAttack();
		if (unit.Play(Const.ANIM_VICTORY) != null) {
			cc._animation.CrossFadeQueued(Const.ANIM_IDLE, 0.1f);
		}
	}

	public override void Exit() {
		unit.SetKinematic(false);
	}
}
