/// <summary>
/// Airborne state that allows one extra jump. Entering takes off unless it comes back from
/// JumpAttack. Each take-off adds to the count and sets the upward speed, and the fall animation
/// starts once vertical speed turns negative. For example: jump, jump again, attack, then press
/// jump; the count is still 2, so there is no third take-off. Landing clears isjumping and returns
/// to Idle.
/// </summary>
public class FsmJump : FsmBase {

	public override FsmState state { get { return FsmState.Jump; } }

	private int jumpCount = 0;
	private bool falling = false;

	public override void Enter() {
		cc.playerstate = (int)CPlayerController.states.Jump;
		cc.isjumping = true;
		unit.FootStep(false);
		// Back from a jump attack the unit is still in the air: no new take-off, and the jumps
		// already made still count.
		if (unit.statePrev == FsmState.JumpAttack) {
			falling = true;
			unit.Play(Const.ANIM_DOWN);
		} else {
			jumpCount = 0;
			TakeOff();
		}
	}

	void TakeOff() {
		jumpCount++;
		falling = false;
		unit.SetVelocityY(unit.JumpPower());
		unit.Play(jumpCount == 1 ? Const.ANIM_JUMP : Const.ANIM_JUMP_DOUBLE);
		if (cc.jumpaudio != null) cc.jumpaudio.Play();
	}

	public override void Execute() {
		if (!falling && unit.Velocity.y < 0f) {
			falling = true;
			unit.Play(Const.ANIM_DOWN);
		}
	}

	public override void OnJump() {
		if (jumpCount < 2) TakeOff();
	}

	public override void OnMove(float dir) {
		unit.SetDir(dir);
		unit.SetVelocityX(dir * unit.Speed());
	}

	public override void OnAttack() {
		unit.ChangeState(FsmState.JumpAttack);
	}

	public override void OnLand() {
		cc.isjumping = false;
		unit.ChangeState(FsmState.Idle);
	}
}
