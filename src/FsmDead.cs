/*
 * Death state: stops the unit, ends any attack, and plays the swim or ground death animation.
 */
using UnityEngine;

public class FsmDead : FsmBase {

	public override FsmState state { get { return FsmState.Dead; } }

	public override void Enter() {
		unit.Velocity = Vector3.zero;
		unit.EndAttack();
		unit.Play(cc.isswim ? "Swim_Dead" : Const.ANIM_DEAD);
	}
}
