/// <summary>
/// States of the unit state machine; each FsmBase subclass reports one.
/// </summary>
public enum FsmState {
	Idle,
	MoveGround,
	Jump,
	JumpAttack,
	Attack,
	Skill,
	Dead,
	Victory,
	Manikin,
}
