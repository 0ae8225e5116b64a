using UnityEngine;

public class FsmSkill : FsmBase {

	public override FsmState state { get { return FsmState.Skill; } }

	private AnimationState cast;

	/// <summary>
	/// Arms the controller's skill shot: at 80% of the clip it spawns the weapon's skill effect
	/// and the chosen skill bullet (or gives the melee skill its attack).
	/// </summary>
	public override void Enter() {
		int i = GetComponent<UnitCommand>().skillIndex;
		cc.useskill = cc.weaponecollision.skillbullet[i].GetComponent<CPlayerSkillBullet>();
		cc.buff = Const.ANIM_SKILL;
		cc.isskill = true;
		cc.weaponecollision.removecolls();
		cast = unit.Play(Const.ANIM_SKILL);
		cc.StateToAttack();
	}

	public override void Exit() {
		cc.isskill = false;
		unit.EndAttack();
	}

	public override void Execute() {
		if (cast == null || !cast.enabled) {
			unit.ChangeState(FsmState.Idle);
		}
	}
}
