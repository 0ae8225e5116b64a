/*
 * Jump attack: entry calls removecolls on the weapon collision and plays the swing. When that
 * animation stops or is missing, control returns to Jump, and landing goes straight to Idle; Exit
 * ends the attack either way.
 */
using UnityEngine;

public class FsmJumpAttack : FsmBase {

	public override FsmState state { get { return FsmState.JumpAttack; } }

	private AnimationState swing;

	public override void Enter() {
		if (cc.weaponecollision != null) cc.weaponecollision.removecolls();
		swing = unit.Play(Const.ANIM_JUMP_ATTACK);
		cc.StateToAttack();
	}

	public override void Exit() {
		unit.EndAttack();
	}

	public override void Execute() {
		if (swing == null || !swing.enabled) {
			unit.ChangeState(FsmState.Jump);
		}
	}

	public override void OnLand() {
		cc.isjumping = false;
		unit.ChangeState(FsmState.Idle);
	}
}
