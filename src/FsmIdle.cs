/// <summary>
/// Idle state. On entry it resets the controller to idle when playerstate is 6 or less, then plays
/// the swim or idle loop. Move, jump, attack and skill input each switch to the matching state, and
/// a move is applied at once.
/// </summary>
public class FsmIdle : FsmBase {

	public override FsmState state { get { return FsmState.Idle; } }

	public override void Enter() {
		if (cc.playerstate <= 6) cc.StateToIdle();
		unit.Play(cc.isswim ? Const.ANIM_SWIM : Const.ANIM_IDLE);
	}

	public override void OnMove(float dir) {
		unit.ChangeState(FsmState.MoveGround);
		unit.Move(dir);
	}

	public override void OnJump() {
		unit.ChangeState(FsmState.Jump);
	}

	public override void OnAttack() {
		unit.ChangeState(FsmState.Attack);
	}

	public override void OnSkill(int i) {
		unit.ChangeState(FsmState.Skill);
	}
}
