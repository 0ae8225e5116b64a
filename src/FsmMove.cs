public class FsmMove : FsmIdle {

	public override FsmState state { get { return FsmState.MoveGround; } }

	// The HUD sends a move every frame the button is held; a frame without one stops the run.
	private bool moved = false;

	public override void Enter() {
		moved = false;
		cc.playerstate = 1;
		unit.Play(cc.isswim ? Const.ANIM_SWIM : Const.ANIM_RUN);
		unit.FootStep(true);
	}

	public override void Exit() {
		unit.FootStep(false);
	}

	public override void Execute() {
		if (!moved) {
			unit.ChangeState(FsmState.Idle);
			return;
		}
		moved = false;
	}

	public override void OnMove(float dir) {
		moved = true;
		unit.SetDir(dir);
		unit.SetVelocityX(dir * unit.Speed());
	}
}
