/// <summary>
/// Victory state: stops horizontal motion, ends any attack, and plays the victory animation.
/// </summary>
public class FsmVictory : FsmBase {

	public override FsmState state { get { return FsmState.Victory; } }

	public override void Enter() {
		unit.SetVelocityX(0f);
		unit.EndAttack();
		unit.Play(Const.ANIM_VICTORY);
	}
}
