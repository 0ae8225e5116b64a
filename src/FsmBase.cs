using UnityEngine;

/// <summary>
/// One state of the hero's machine. Unit enters and leaves it, runs Execute once a frame, and
/// hands it the commands it accepts; a command a state does not override is ignored there.
/// </summary>
public abstract class FsmBase : MonoBehaviour {

	private Unit _unit;

	public abstract FsmState state { get; }

	protected Unit unit {
		get {
			if (_unit == null) _unit = GetComponent<Unit>();
			return _unit;
		}
	}

	protected CPlayerController cc {
		get { return unit.cc; }
	}

	public virtual void Enter() { }
	public virtual void Exit() { }
	public virtual void Execute() { }
	public virtual void OnMove(float dir) { }
	public virtual void OnJump() { }
	public virtual void OnAttack() { }
	public virtual void OnAttackCharge() { }
	public virtual void OnSkill(int i) { }
	public virtual void OnLand() { }
}
