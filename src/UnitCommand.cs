/*
 * Forwards commands to the Unit on this object, looked up once on first use. Moving left passes -1
 * and moving right passes 1; a skill records its index only when the unit allows a skill.
 */
using UnityEngine;

public class UnitCommand : MonoBehaviour {

	public int skillIndex = 0;

	private Unit _unit;

	Unit unit {
		get {
			if (_unit == null) _unit = GetComponent<Unit>();
			return _unit;
		}
	}

	public void MoveLeft() {
		unit.Move(-1f);
	}

	public void MoveRight() {
		unit.Move(1f);
	}

	public void Jump() {
		unit.Jump();
	}

	public void Attack() {
		unit.Attack();
	}

	public void AttackCharge() {
		unit.AttackCharge();
	}

	public void Skill(int i) {
		if (!unit.CanIUseSkill()) return;
		skillIndex = i;
		unit.Skill(i);
	}
}
