/*
 * Start looks up the training mobs' stats for the current trainningcount and applies them to each
 * CMob_Training whose object name matches. Update sets the horizontal velocity while running and,
 * when stopped, restarts the Attack swing each time it ends. Behaviour zones call setBehavior and
 * goOn, the buttons call jump and SkillAttack, and enemy bullets lower the shared hit points in
 * CPlayerData, which every method checks through isAllive.
 */
using UnityEngine;

/// <summary>
/// The hero of the training room. It runs by itself, takes direction, clip and extra speed from
/// the behaviour zones, swings at a dummy while stopped, and goes on when the dummy falls. The
/// buttons make it jump and cast the weapon's first skill.
/// </summary>
public class CPlayer_Training : MonoBehaviour {

	public CCheckWeapontoMob wapone;

	private Animation _animation;
	private AnimationState _animationstate;
	private Rigidbody _rigidbody;
	private bool isrun = true;
	private bool isjumping = false;
	private Vector3 dir = Vector3.right;
	private float addspeed = 0f;

	void Start() {
		_animation = transform.FindChild("Body").GetComponent<Animation>();
		_rigidbody = GetComponent<Rigidbody>();
		if (wapone == null) {
			wapone = GetComponentInChildren<CCheckWeapontoMob>(true);
		}
		// The four arrays are parallel: entry i of hp, atk and gold belongs to the mob named
		// mobs[i].
		string[] mobs = CGameSystemManager.Instance.getMobTrainning(CPlayerData.Instance.trainningcount);
		int[] hp = CGameSystemManager.Instance.getMobTrainningHp(CPlayerData.Instance.trainningcount);
		int[] atk = CGameSystemManager.Instance.getMobTrainningAtk(CPlayerData.Instance.trainningcount);
		int[] gold = CGameSystemManager.Instance.getMobTrainningGold(CPlayerData.Instance.trainningcount);
		foreach (CMob_Training mob in FindObjectsOfType<CMob_Training>()) {
			for (int i = 0; i < mobs.Length; i++) {
				if (mob.name.Equals(mobs[i])) {
					mob.maxhitpoint = hp[i];
					mob.atk = atk[i];
					mob.igold = gold[i];
				}
			}
		}
		play("Run");
	}

	void Update() {
		if (CPlayerData.Instance.ispause || !isAllive()) {
			return;
		}
		if (isrun) {
			Vector3 v = _rigidbody.velocity;
			// Only x is driven; y stays with physics, so jumps and falls go on while running.
			v.x = dir.x * (speed() + addspeed);
			_rigidbody.velocity = v;
		} else if (!isjumping && (_animationstate == null || !_animationstate.enabled || !_animationstate.name.Equals("Attack"))) {
			// Stopped at a dummy: one swing after another, each a new swing for the hit area.
			wapone.removecolls();
			wapone.gameObject.SetActive(true);
			play("Attack");
		}
	}

	float speed() {
		// The stat key is the body base plus the level in two digits: with default_b_idx 1 of the
		// Scene body bases and level 3 it is "Warrior_03"; level 12 gives "_12".
		string idx = CPrefabManager.Instance.bodybaseidx[CPrefabManager.Instance.default_b_idx] + "_" + CPlayerData.Instance.lv.ToString("D2");
		return CGameSystemManager.Instance.getSpeed(idx);
	}

	float jumppower() {
		string idx = CPrefabManager.Instance.bodybaseidx[CPrefabManager.Instance.default_b_idx] + "_" + CPlayerData.Instance.lv.ToString("D2");
		return CGameSystemManager.Instance.getJump(idx);
	}

	void play(string s) {
		// A name with no clip is ignored and _animationstate keeps the previous clip.
		if (_animation[s] == null) {
			return;
		}
		_animation.Play(s);
		_animationstate = _animation[s];
	}

	public bool isAllive() {
		return CPlayerData.Instance.playerHitPoint > 0;
	}

	public void goOn() {
		isrun = true;
		wapone.removecolls();
		wapone.gameObject.SetActive(false);
		play("Run");
	}

	public void jump() {
		if (isjumping || !isAllive()) {
			return;
		}
		isjumping = true;
		Vector3 v = _rigidbody.velocity;
		v.y = jumppower();
		_rigidbody.velocity = v;
		play(Const.ANIM_JUMP);
	}

	/// <summary>
	/// Fires the first skill bullet from the weapon's Point, toward the running direction.
	/// </summary>
	public void SkillAttack() {
		// Does nothing without skills; otherwise skill 0 is fired, which Scene.Weapon makes the
		// bullet skill.
		if (!isAllive() || wapone.skillbullet.Length == 0) {
			return;
		}
		GameObject go = Instantiate(wapone.skillbullet[0]);
		// Point is a child of the weapon root, the parent of the hit area.
		go.transform.position = wapone.transform.parent.FindChild("Point").position;
		go.transform.eulerAngles = transform.eulerAngles;
		CPlayerSkillBullet bullet = go.GetComponent<CPlayerSkillBullet>();
		// Only the sign of the running direction is used, so the bullet always flies at ±1 along
		// x.
		bullet.dir.x = dir.x < 0 ? -1 : 1;
		bullet.power = wapone.power;
		bullet.weaponedmg = wapone.atk;
		go.SetActive(true);
		play(Const.ANIM_SKILL);
	}

	public void setBehavior(bool b, Vector3 d, string anistate, float add) {
		isrun = b;
		dir = d;
		addspeed = add;
		// Stopping zeroes x velocity at once, so the hero halts at the dummy instead of sliding.
		if (!b) {
			Vector3 v = _rigidbody.velocity;
			v.x = 0;
			_rigidbody.velocity = v;
		}
		if (!string.IsNullOrEmpty(anistate)) {
			play(anistate);
		}
	}

	public void setunpause() {
		CPlayerData.Instance.ispause = false;
	}

	void OnCollisionEnter(Collision coll) {
		// Counts as landing only while falling or level and when the contact is not above the
		// hero, so a wall or ceiling hit on the way up does not end the jump.
		if (isjumping && _rigidbody.velocity.y <= 0f && coll.transform.position.y <= transform.position.y) {
			isjumping = false;
			play(isrun ? "Run" : "Idle");
		}
	}

	void OnTriggerEnter(Collider coll) {
		// Only EnemyBullet-tagged colliders with an InterfaceNonePlayer do damage, and none once
		// the hero is dead.
		if (!coll.tag.Equals("EnemyBullet") || coll.GetComponent<InterfaceNonePlayer>() == null || !isAllive()) {
			return;
		}
		CPlayerData.Instance.playerHitPoint -= coll.GetComponent<InterfaceNonePlayer>().atk;
		if (!isAllive()) {
			_rigidbody.velocity = Vector3.zero;
			play(Const.ANIM_DEAD);
		}
	}
}
