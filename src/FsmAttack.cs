using UnityEngine;

public class FsmAttack : FsmBase {

	public override FsmState state { get { return FsmState.Attack; } }

	// Holding attack this long through the swing follows it with the charged swing.
	public float chargeNeed = 0.3f;

	private AnimationState swing;
	private bool charging = false;
	private bool charged = false;
	private float chargeTime = 0f;

	public override void Enter() {
		charged = false;
		charging = false;
		chargeTime = 0f;
		Swing(Const.ANIM_ATTACK);
	}

	void Swing(string clip) {
		if (cc.weaponecollision != null) cc.weaponecollision.removecolls();
		swing = unit.Play(clip);
		cc.StateToAttack();
	}

	public override void Exit() {
		unit.EndAttack();
	}

	public override void Execute() {
		// AttackCharge comes once a frame while the button is held; a frame without it resets the
		// charge.
		if (!charging) chargeTime = 0f;
		charging = false;

		if (swing != null && swing.enabled) return;

		if (!charged && chargeTime >= chargeNeed) {
			charged = true;
			Swing(Const.ANIM_SLASH);
			return;
		}
		unit.ChangeState(FsmState.Idle);
	}

	public override void OnAttackCharge() {
		charging = true;
		chargeTime += Time.deltaTime;
	}

	public override void OnSkill(int i) {
		unit.ChangeState(FsmState.Skill);
	}
}
