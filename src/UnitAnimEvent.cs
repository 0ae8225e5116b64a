using UnityEngine;

/// <summary>
/// Animation events of the body's clips, passed on to the controller. Bool arguments come as int,
/// since a clip event carries no bool.
/// </summary>
public class UnitAnimEvent : MonoBehaviour {

	public Unit unit;
	public UnitCommand unitCommand;
	public CPlayerController cc;

	public void HitTrigger(int onOff) {
		if (cc != null) cc.HitTrigger(onOff != 0);
	}

	public void StateToAttack() {
		if (cc != null) cc.StateToAttack();
	}

	public void StateToIdle() {
		if (cc != null) cc.StateToIdle();
	}

	public void setJumpA(int b) {
		if (cc != null) cc.setJumpA(b != 0);
	}

	public void checkEarthquke() {
		if (cc != null) cc.checkEarthquke();
	}

	public void setSpriteOff() {
		if (cc != null) cc.setSpriteOff();
	}

	public void setSpriteOn() {
		if (cc != null) cc.setSpriteOn();
	}

	public void disableAnimation() {
		if (cc != null) cc.disableAnimation();
	}
}
