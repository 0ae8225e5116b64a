using UnityEngine;

public class Unit : MonoBehaviour {

	// Hero control switch; GameCore, CGameSystemManager and the controllers turn it on, the clear
	// turns it off.
	public static bool unitControl = false;

	public WeaponKit weaponKit;
	public Transform tnTrailShot;
	public FsmState stateCur = FsmState.Idle;
	public FsmState statePrev = FsmState.Idle;

	private CPlayerController _cc;
	private Rigidbody _rigidbody;
	private FsmBase fsmCur;

	public CPlayerController cc {
		get {
			if (_cc == null) _cc = GetComponent<CPlayerController>();
			return _cc;
		}
	}

	Rigidbody body {
		get {
			if (_rigidbody == null) _rigidbody = GetComponent<Rigidbody>();
			return _rigidbody;
		}
	}

	public bool IsDirLeft {
		get { return transform.eulerAngles.y >= 90f; }
	}

	/// <summary>
	/// The weapon is out: a swing, a jump attack or a skill.
	/// </summary>
	public bool IsOpenState {
		get { return stateCur == FsmState.Attack || stateCur == FsmState.JumpAttack || stateCur == FsmState.Skill; }
	}

	/// <summary>
	/// Commands are taken only with control on, no stop-action holder, no pause, and outside the
	/// controller's own sequences (buff cast 20, death 301, doors and clears from 900).
	/// </summary>
	public bool CanControl {
		get {
			if (!unitControl || GameEvent.stopAction > 0) return false;
			if (CPlayerData.Instance.ispause) return false;
			return cc.playerstate < 20;
		}
	}

	public bool CanIUseSkill() {
		if (!CanControl) return false;
		return stateCur == FsmState.Idle || stateCur == FsmState.MoveGround || stateCur == FsmState.Attack;
	}

	public void In_Idle() { ChangeState(FsmState.Idle); }
	public void In_Dead() { ChangeState(FsmState.Dead); }
	public void In_Victory() { ChangeState(FsmState.Victory); }
	public void In_Manikin() { ChangeState(FsmState.Manikin); }

	public void ChangeState(FsmState state) {
		if (fsmCur != null) fsmCur.Exit();
		statePrev = stateCur;
		stateCur = state;
		fsmCur = FindFsm(state);
		if (fsmCur != null) fsmCur.Enter();
	}

	FsmBase FindFsm(FsmState state) {
		// Should a state be held twice, the newest state component wins.
		FsmBase[] all = GetComponents<FsmBase>();
		for (int i = all.Length - 1; i >= 0; i--) {
			if (all[i].state == state) return all[i];
		}
		return null;
	}

	public void ClearFsm() {
		FsmBase[] all = GetComponents<FsmBase>();
		for (int i = 0; i < all.Length; i++) {
			DestroyImmediate(all[i]);
		}
		fsmCur = null;
	}

	void Update() {
		if (fsmCur != null) fsmCur.Execute();
	}

	public void Move(float dir) {
		if (CanControl && fsmCur != null) fsmCur.OnMove(dir);
	}

	public void Jump() {
		if (CanControl && fsmCur != null) fsmCur.OnJump();
	}

	public void Attack() {
		if (CanControl && fsmCur != null) fsmCur.OnAttack();
	}

	public void AttackCharge() {
		if (CanControl && fsmCur != null) fsmCur.OnAttackCharge();
	}

	public void Skill(int i) {
		if (cc.weaponecollision == null || i >= cc.weaponecollision.skillbullet.Length) return;
		if (CanIUseSkill() && fsmCur != null) fsmCur.OnSkill(i);
	}

	public void Land() {
		if (fsmCur != null) fsmCur.OnLand();
	}

	/// <summary>
	/// Plays a clip of the body and hands its state to the controller, which times the hitbox and
	/// the skill shot on it. A clip the body lacks is skipped.
	/// </summary>
	public AnimationState Play(string clip) {
		Animation ani = cc._animation;
		if (ani == null || ani[clip] == null) return null;
		ani.Play(clip);
		cc._animationstate = ani[clip];
		return ani[clip];
	}

	public float Speed() {
		return CGameSystemManager.Instance.getSpeed(StatusIndex()) * cc.playerSpeed;
	}

	public float JumpPower() {
		return CGameSystemManager.Instance.getJump(StatusIndex()) * cc.playerjmp;
	}

	string StatusIndex() {
		return CPrefabManager.Instance.bodybaseidx[CPrefabManager.Instance.default_b_idx] + "_" + CPlayerData.Instance.lv.ToString("D2");
	}

	public Vector3 Velocity {
		get { return body.velocity; }
		set { body.velocity = value; }
	}

	public void SetVelocityX(float x) {
		Vector3 v = body.velocity;
		v.x = x;
		body.velocity = v;
	}

	public void SetVelocityY(float y) {
		Vector3 v = body.velocity;
		v.y = y;
		body.velocity = v;
	}

	public void SetKinematic(bool b) {
		body.isKinematic = b;
	}

	/// <summary>
	/// Faces left for a negative dir and right for a positive one, turning the root about y as the
	/// controller reads it.
	/// </summary>
	public void SetDir(float dir) {
		if (dir < 0f) {
			transform.eulerAngles = Vector3.up * 180f;
		} else if (dir > 0f) {
			transform.eulerAngles = Vector3.zero;
		}
	}

	public void FootStep(bool on) {
		Transform foot = transform.FindChild("FootStep");
		if (foot != null) foot.gameObject.SetActive(on);
	}

	/// <summary>
	/// Closes the hitbox and leaves the controller's attack states (4 to 6); other controller
	/// states are left alone.
	/// </summary>
	public void EndAttack() {
		if (cc.weapon != null && cc.weaponecollision != null) cc.HitTrigger(false);
		if (cc.playerstate >= 4 && cc.playerstate <= 6) cc.StateToIdle();
	}
}
