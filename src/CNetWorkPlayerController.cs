/*
 * Drives the locally owned player in a Photon match. Awake removes this component from copies
 * owned by other clients. Start wires up animation, audio and physics state and adds one to the
 * shared Hero.ready count. Update advances millisecond and second timers, breath, attack, skill
 * and buff animations. FixedUpdate runs the match clock and settles win or loss, granting gold,
 * win or lose counts and quest entries before writing player data. Damage arrives through
 * OnTriggerStay (other players' weapons and traps) and setDamage; each path lowers CPlayerData hit
 * points, spawns a damage number and reports through RPCs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.UI;

/// <summary>
/// Per client, only the copy whose PhotonView is owned locally survives Awake; it is renamed
/// "Player", which Instance and the self-hit check in OnTriggerStay both compare against.
/// </summary>
public class CNetWorkPlayerController : CPlayerController {
	/// <summary>
	/// Match phase. MeleeAttack and SkillAttack act only in start, and FixedUpdate runs its clock
	/// and disconnect check only in start; setReadyState moves to ready and broadcasts it.
	/// </summary>
	public enum PlayerState{
		wait,
		ready,
		start,
	}

	public PlayerState state;
	/// <summary>
	/// Gold for this match, added to CPlayerData.gold when a victory is settled; the death branch
	/// in Update sets it to 0.
	/// </summary>
	public int totlagold;
	/// <summary>
	/// Seconds counted down by fixedDeltaTime once state is start; MeleeAttack and SkillAttack
	/// refuse to act while it is above zero.
	/// </summary>
	public float waittime = 5;
	/// <summary>
	/// Match length in seconds, counted down only while state is start and ispause is false; on
	/// reaching zero the match result is settled.
	/// </summary>
	public float gametime = 300;
	/// <summary>
	/// Set only after Start has added to Hero.ready, so OnDestroy subtracts only for instances that
	/// counted themselves; a copy destroyed in Awake never reaches Start.
	/// </summary>
	bool iscounted = false;

	/// <summary>
	/// Sets the shared static defence to the atk of the userweapons entry whose itemindex equals
	/// BodyCode; if several match the last one wins, and with no match defence keeps its old value.
	/// Every damage path below subtracts defence.
	/// </summary>
	public static void CalDefence(){
		List<UserWeapon> wps = CPrefabManager.Instance.userweapons;
		for (int i = 0; i<wps.Count;i++){
			if(wps[i].itemindex.Equals(CPrefabManager.Instance.BodyCode)){
				defence = wps[i].atk;
			}
		}
	}
	/// <summary>
	/// A copy with a PhotonView that isn't this client's is removed at once so it never runs Start,
	/// Update or input; without a PhotonView neither the removal nor the rename happens.
	/// </summary>
	void Awake () {
		if (GetComponent<PhotonView>()!=null){
			if (!GetComponent<PhotonView> ().isMine) {
				DestroyImmediate (this);
				return;
			} else {
				this.name = "Player";
			}
		}
	}

	void Start () {
		CGameSystemManager.Instance.Ready ();
		// Hit points run at ten times the max value; the same ×10 divisor gives the fraction sent
		// with setHpBar. With max 50, HP starts at 500, and after 100 damage the fraction is
		// 400/500 = 0.8.
		CPlayerData.Instance.playerHitPoint = CPlayerData.Instance.playerMaxHitPoint*10;
		uiCamera = GameObject.Find ("UICamera").GetComponent<Camera> ();
		Application.runInBackground = true;
		CPlayerData.Instance.ispause = false;
		CPlayerData.Instance.issturn = false;
		CPlayerData.Instance.nextlevelprogress = null;
		tempisonice = isonice;
		CGameSystemManager game = CGameSystemManager.Instance;
		CPrefabManager prefab = CPrefabManager.Instance;
		GameUtil.AttachUnit (gameObject);
		GameUtil.ChangeBody (transform);
		GameUtil.ChangeWeapon (this);
		playerjmp = playerJumpPower;
		_animation = transform.FindChild ("Body").GetComponent<Animation> ();
		_animation.Play ("Idle");
		_animationstate = _animation ["Idle"];

		currenttime = 0;
		playerstate = (int)states.Idle;
		playercolor.r = 1.0f;
		playercolor.g = 1.0f;
		playercolor.b = 1.0f;
		GC.Collect ();

		RayBottom = transform.FindChild ("Jump");
		_rigidbody = GetComponent<Rigidbody> ();

		DateTime st = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)
			.AddMilliseconds(1438210800000).ToLocalTime();
		// Picks the attack, hit and jump sounds by clip name, skipping sources with no clip; a
		// name that isn't found leaves that field unset, while Update and TrapTriggerStay call
		// Play on attackaudio and hitudio.
		AudioSource[] audios = GetComponents<AudioSource> ();
		for (int i=0;i<audios.Length;i++){
			if(audios[i].clip == null)
				continue;
			if(audios[i].clip.name.Equals("SMS02")){
				attackaudio = audios[i];
			}else if(audios[i].clip.name.Equals("SCF03")){
				hitudio = audios[i];
			}else if(audios[i].clip.name.Equals("jump2")){
				jumpaudio = audios[i];
			}
		}

		// CPlayer_Other is what OnTriggerStay reads on an attacker's root, so it is removed from
		// the local player and stays only on the other players' objects.
		if (GetComponent<CPlayer_Other> () != null)
			Destroy (GetComponent<CPlayer_Other> ());
		
		breathtime = breathtimer;
		CPlayerData.Instance.addgold = 0;
		dir = Vector3.zero;
		checkcurrent = 1000;
		// Wall-clock baseline in milliseconds; Update subtracts the milliseconds since this value
		// from its millisecond timers and resets it at the end of every frame.
		starttime =  DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond;
		isoriginice = isonice;
		Unit.unitControl = true;
		unit.In_Idle();
		Hero.ready += 1;
		iscounted = true;
		// A negative equipmentpotion means nothing is equipped; the count is then capped at 10
		// either way, so a stored 14 becomes 10.
		if (CPlayerData.Instance.equipmentpotion>=0){
			CPlayerData.Instance.equipmentpotioncount = CPlayerData.Instance.potions [CPlayerData.Instance.equipmentpotion];
		}
		if (CPlayerData.Instance.equipmentpotioncount > 10) {
			CPlayerData.Instance.equipmentpotioncount = 10;
		}

		// Update adds a fresh UnitDamageColor on its next frame, because a destroyed component
		// compares equal to null under Unity's overloaded equality.
		DestroyImmediate (GetComponent<UnitDamageColor> ());
		// A non-master client gets one MoveLeft command (subject to CanIAction), then setIdle
		// clears its x velocity unless on ice.
		if (!PhotonNetwork.player.IsMasterClient){
			moveleft ();
			setIdle ();
		}
		photonview = GetComponent<PhotonView> ();
	}

	/// <summary>
	/// Balances the Hero.ready increment made in Start.
	/// </summary>
	void OnDestroy(){
		if (iscounted)
			Hero.ready -= 1;
	}
	void Update () {
		// Runs every frame, so a missing or destroyed damage-colour component is always replaced.
		if(unitDamagedColor==null){
			unitDamagedColor = gameObject.AddComponent<UnitDamageColor> ();
		}
		// Death is handled once: playerstate becomes 301, which fails the < 300 test on later
		// frames. The body is frozen, its collider turned off, this match's gold dropped, and
		// others receive setDead with this player's ID.
		if (CPlayerData.Instance.playerHitPoint <= 0 && playerstate < 300) {
			GetComponent<Rigidbody> ().velocity = Vector3.zero;
			unit.In_Dead();
			totlagold = 0;
			playerstate = 301;
			GetComponent<Rigidbody> ().isKinematic = true;
			GetComponent<CapsuleCollider> ().enabled = false;
			GetComponent<PhotonView>().RPC("setDead",PhotonTargets.Others,PhotonNetwork.player.ID);
		}
		// Casts down from the "Up" child and keeps the nearest hit that isn't tagged Enemy, isn't
		// under a Player-tagged root and isn't a trigger. The shadow sits that far below the
		// transform; with no hit it goes 100000 units down.
		if (_shadow!=null){
			shadowray.origin = transform.FindChild("Up").position;
			shadowray.direction = Vector3.down;
			float distance = 100000f;
			foreach(var s in Physics.RaycastAll(shadowray)){
				if(!s.transform.tag.Equals("Enemy")&&!s.transform.root.tag.Equals("Player")&&!s.collider.isTrigger&&s.distance < distance)
				{
					distance = s.distance;
				}
			}
			_shadow.transform.position = (transform.position+(Vector3.down*distance));
		}

		if (_animation == null) {
			
			_animation = transform.FindChild ("Body").GetComponent<Animation> ();
			_animation.Play ("Idle");
			_animationstate = _animation ["Idle"];
		}
		// setInit runs on the first Update that sees isInit false, after the scene's UI camera
		// exists.
		if (!isInit)
			setInit ();
		// Milliseconds of lost control, reduced by real time since the previous Update; 500 with a
		// 16 ms frame becomes 484. CanIAction is false while it is above zero.
		if (lostcontrolltime>0){

			lostcontrolltime -= (DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond - starttime);
		}
		// These timers are in seconds and drop by the time since the previous frame.
		if (unbeatabletime2 > 0)
			unbeatabletime2 -= Time.deltaTime;
		// unbeatabletime is in seconds; while it runs, changetime in milliseconds counts down to
		// zero and is reset to 100, giving a 100 ms cycle. TrapTriggerStay starts this with 3 s
		// and changetime 0.
		if (unbeatabletime>0){
			unbeatabletime -= Time.deltaTime;
			if (changetime > 0){
				changetime -= (DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond - starttime);
			}else{
				changetime = 100;
			}
		}

		// _current is in milliseconds; once it reaches zero, gravity is switched back on every
		// frame.
		if (_current <= 0) {
			GetComponent<Rigidbody>().useGravity = true;
		} else {
			_current -= (DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond - starttime);
		}

		// Breath drains by frame time while swimming; a LongBreath buff multiplies the drain by
		// its value (0.5 halves it), and if several are present the last one wins.
		if (isswim) {
			if (breathtime > 0) {
				bool el = false;
				float efc = 1;
				for(int i=0;i<CPlayerData.Instance.buff.Count;i++){
					if(CPlayerData.Instance.buff[i].buff.Equals("LongBreath")){
						el = true;
						efc = CPlayerData.Instance.buff[i].value;
					}
				}
				if(!el){
					breathtime -= Time.deltaTime;
				}else{
					breathtime -= Time.deltaTime*efc;
				}
				breath.GetComponent<Image> ().fillAmount = (breathtime / breathtimer);
			} else {
				breath.GetComponent<Image> ().fillAmount = 0;
				CPlayerData.Instance.ispause = true;
				_animation.Play ("Swim_Dead");
				_animationstate = _animation ["Swim_Dead"];
				GetComponent<Rigidbody> ().isKinematic = true;
				GetComponent<CapsuleCollider> ().enabled = false;
				CPlayerData.Instance.playerHitPoint = 0;
				breatheffect.gameObject.SetActive (false);
				uiCamera.GetComponent<CUIController>().setPlayerHitPoint();
			}
		}

		// Idle friction: 10% of horizontal speed is removed every frame, unless on ice.
		if (!isonice && playerstate == (int)states.Idle) {
			Vector3 v = GetComponent<Rigidbody>().velocity;
			v.x *= 0.9f;
			GetComponent<Rigidbody>().velocity = v;
		}
		// States 4 to 6 keep 30% of horizontal speed per frame. In state 4 the weapon collider is
		// off for the first 5% of the animation, and the attack sound starts after that point
		// unless it is already playing.
		if (playerstate >= 4 && playerstate <= 6) {
			Vector2 velo = GetComponent<Rigidbody> ().velocity;
			velo.x *= 0.3f;
			GetComponent<Rigidbody> ().velocity = velo;
			if (playerstate == 4) {
				if (_animationstate.normalizedTime < 0.05f) {

					weaponecollision.gameObject.SetActive (false);
				} else {

					weaponecollision.gameObject.SetActive (true);
				}
				if (_animationstate.normalizedTime>0.05f && !attackaudio.isPlaying)
					attackaudio.Play();
			}
			// Skill2 fires at 52% of its animation and other skills at 80%; clearing isskill makes
			// each use fire once.
			if (isskill) {
				if(buff.Equals("Skill2")){
					if(_animationstate.normalizedTime>0.52f) {
						if(weaponecollision.skillbullet!=null){
							weaponecollision.transform.parent.FindChild("Iamge/WeaponArea").GetComponent<CCheckWeapontoMob>().removecolls();
							// Skill damage on the weapon area is weapon atk times skilldmg,
							// truncated: atk 40 and skilldmg 1.5 give 60.
							weaponecollision.transform.parent.FindChild("Iamge/WeaponArea").GetComponent<CCheckWeapontoMob>().atk = (int)(weaponecollision.atk* useskill.skilldmg);
							weaponecollision.removecolls();
							weaponecollision.gameObject.SetActive(false);
							// The bullet spawns at "Point", or at "Point_L" for a Lazer. A yaw of
							// 0 sets dir.x to 1 and a yaw of 90 or more sets it to -1; other yaws
							// leave the prefab's dir.x.
							GameObject go = Instantiate(useskill.gameObject);
							go.transform.position = weaponecollision.transform.parent.FindChild("Point").position;
							if(go.GetComponent<CPlayerSkillBullet>().Type == CPlayerSkillBullet.SkillType.Lazer){
								go.transform.position = weaponecollision.transform.parent.FindChild("Point_L").position;
							}
							go.transform.eulerAngles = transform.eulerAngles;
							if(transform.eulerAngles.y<=0){
								go.GetComponent<CPlayerSkillBullet>().dir.x = 1;
							}else if(transform.eulerAngles.y>=90){
								go.GetComponent<CPlayerSkillBullet>().dir.x = -1;
							}
							go.GetComponent<CPlayerSkillBullet>().power = weaponecollision.power;
							go.GetComponent<CPlayerSkillBullet>().weaponedmg = weaponecollision.atk;
							go.SetActive(true);
						}
						isskill = false;
						attackaudio.Play();
					}
					
				}else{
					if (_animationstate.normalizedTime > 0.8f) {
						
						transform.FindChild("Skill").gameObject.SetActive(true);
						transform.FindChild("Skill").GetComponent<Animation>().Play();
						GameObject effect = Instantiate (weaponecollision.skilleffect);
						
						effect.transform.position = weapon.position;
						effect.transform.parent = transform;
						effect.transform.localEulerAngles = Vector3.zero;
						if(weaponecollision.skillbullet!=null){
							// A MeleeIncrease skill puts its damage on the spawned effect's
							// collider and hides the weapon collider instead of spawning a bullet.
							if(weaponecollision.skillbullet[0].GetComponent<CPlayerSkillBullet>().Type == CPlayerSkillBullet.SkillType.MeleeIncrease){
								effect.transform.Find("spark 08s/effect").GetComponent<CCheckWeapontoMob>().atk = (int)(weaponecollision.atk* useskill.skilldmg);
								weaponecollision.removecolls();
								weaponecollision.gameObject.SetActive(false);
							}else{
								GameObject go = Instantiate(useskill.gameObject);
								go.transform.position = weaponecollision.transform.parent.FindChild("Point").position;
								if(go.GetComponent<CPlayerSkillBullet>().Type == CPlayerSkillBullet.SkillType.Lazer){
									go.transform.position = weaponecollision.transform.parent.FindChild("Point_L").position;
								}
								go.transform.eulerAngles = transform.eulerAngles;
								if(transform.eulerAngles.y<=0){
									go.GetComponent<CPlayerSkillBullet>().dir.x = 1;
								}else if(transform.eulerAngles.y>=90){
									go.GetComponent<CPlayerSkillBullet>().dir.x = -1;
								}
								go.GetComponent<CPlayerSkillBullet>().power = weaponecollision.power;
								go.GetComponent<CPlayerSkillBullet>().weaponedmg = weaponecollision.atk;
								go.SetActive(true);
							}
						}
						isskill = false;
						attackaudio.Play();
					}
				}
			}
			// When the attack or skill animation has stopped, the weapon is cleared and hidden,
			// any "Effect" child is hidden, and the player returns to Idle, or to Swim in water.
			if (!_animationstate.enabled) {

				weaponecollision.removecolls();
				weapon.gameObject.SetActive(false);
				if(weaponecollision.transform.parent.FindChild("Effect")!=null)
					weaponecollision.transform.parent.FindChild("Effect").gameObject.SetActive(false);
				_animation.Play("Idle");
				_animationstate = _animation["Idle"];
				if (isswim) {
					_animation.Play ("Swim");
					_animationstate = _animation ["Swim"];
				}
				playerstate = (int)states.Idle;
			}
		}

		// State 20 casts a buff. Horizontal motion stops, and when the animation ends the buff is
		// applied once: UI timer and label, the effect under Effect/<buff>, a UserBuff entry, then
		// the stat change for that buff's name.
		if (playerstate == 20) {
			Vector3 velo = GetComponent<Rigidbody> ().velocity;
			velo.x = 0;
			GetComponent<Rigidbody> ().velocity = velo;
			if (!_animationstate.enabled) {
				uiCamera.transform.FindChild("HUD/Joystick/Canvas/Image/Buff/Shadow").GetComponent<CUITimerFillAmount>().settime(useskill.range,useskill._skillIcon);
				uiCamera.transform.FindChild("HUD/Joystick/Canvas/Image/Buff").gameObject.SetActive(true);
				uiCamera.transform.FindChild("HUD/Canvas2/Resource_tap/SkillToggle/Text").GetComponent<Text>().text = CTransLateSystemManager.Instance.getTransLation(useskill.skilltext);
				uiCamera.transform.FindChild("HUD/Canvas2/Resource_tap/SkillToggle").GetComponent<Animation>().Play();
				transform.FindChild("Effect/"+buff).gameObject.SetActive(true);
				transform.FindChild("Effect/"+buff).GetComponent<CTimerEmit>().timer = useskill.range;
				CPlayerData.Instance.buff.Add(new UserBuff(buff,useskill.range,useskill.power));
				if(buff.Equals("Shiled")){
					// The shield uses the unscaled max HP: max 50 and power 0.3 give 15.
					fshield = shiled = (int)(CPlayerData.Instance.playerMaxHitPoint*useskill.power);
					uiCamera.transform.FindChild("HUD/Joystick/Canvas/Hpbar/Shiled_Bar").GetComponent<Image> ().fillAmount = 1;
				}else if(buff.Equals("Defence")){
					armor = (int)weaponecollision.skillbullet[1].GetComponent<CPlayerSkillBullet>().power;
				}else if(buff.Equals("AddAtk")){
					weaponecollision.addatk = (int)(weaponecollision.atk*useskill.power);
				}else if(buff.Equals("AtkUp")){
					// prevatk keeps the base attack; atk 40 with power 0.25 becomes 50.
					prevatk = weaponecollision.atk;
					weaponecollision.atk += (int)(weaponecollision.atk*useskill.power);
				}else if(buff.Equals("AntiRegiest")){
					weaponecollision.regiest = (int)useskill.power;
				}else if(buff.Equals("Unbeatable")){
					unbeatabletime = useskill.range;
				}else if(buff.Equals("IceBreak")){
					isonice = false;
				}
				_animation.Play("Idle");
				_animationstate = _animation["Idle"];
				if (isswim) {
					_animation.Play ("Swim");
					_animationstate = _animation ["Swim"];
				}
				playerstate = (int)states.Idle;
			}
		}
		// Resetting the baseline here makes each frame's millisecond subtraction cover exactly one
		// frame.
		starttime =  DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond;
	}

	/// <summary>
	/// False while dead or while lostcontrolltime is above zero; moves and the start of
	/// AttackCharge check it.
	/// </summary>
	public bool CanIAction{
		get{
			if(CPlayerData.Instance.playerHitPoint <= 0){
				return false;
			}
			
			if(lostcontrolltime>0){
				return false;
			}
			
			return true;
		}
	}
	public override void moveleft () {
		
		if(!CanIAction){
			return;
		}
		
		unitCommand.MoveLeft();
	}
		
	public override void moveright () {
		
		if(!CanIAction){
			return;
		}
		
		unitCommand.MoveRight();
	}	
	
	
	public void setPrevDir(string s){
		prevdir = s;
	}
	
	/// <summary>
	/// Stops horizontal motion unless on ice, resets onact and prevdir to "ID", and silences and
	/// hides the footstep object.
	/// </summary>
	public override void idleset()
	{
		Vector3 v = GetComponent<Rigidbody>().velocity;
		v.x = 0;
		if(!isonice)
		GetComponent<Rigidbody>().velocity = v;

		playerstate = (int)states.Idle;
		onact = "ID";
		prevdir = "ID";
		transform.FindChild ("FootStep").GetComponent<AudioSource> ().Stop ();
		transform.FindChild ("FootStep").gameObject.SetActive (false);
	}

	/// <summary>
	/// Same velocity clear as idleset, without touching state, direction or footsteps.
	/// </summary>
	public void setIdle () {
		Vector3 v = GetComponent<Rigidbody>().velocity;
		v.x = 0;
		if(!isonice)
		GetComponent<Rigidbody>().velocity = v;
	}

	/// <summary>
	/// Switching off calls removecolls on the weapon collider before hiding the weapon.
	/// </summary>
	public override void HitTrigger(bool onOff) {
		if (onOff) {
			weapon.gameObject.SetActive (true);
		} else {
			weaponecollision.removecolls();
			weapon.gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// A dead player only sets ispause and skips the rest, including the win check below.
	/// </summary>
	void FixedUpdate () {
		if(CPlayerData.Instance.playerHitPoint <= 0){
			ispause = true;
			return;
		}

		if (state == PlayerState.start) {

			// A dropped connection during the match sets hit points to 0, so the death branch in
			// Update handles it.
			if (PhotonNetwork.connectionState==ConnectionState.Disconnected){
				CPlayerData.Instance.playerHitPoint = 0;
				return;
			}

			if (waittime>0)
				waittime -= Time.fixedDeltaTime;

			if (GetComponent<PhotonView> () != null) {
				// The animation name is sent to other clients only when it changes from the
				// previous fixed step, not every step.
				if (!prevanistate.Equals (_animationstate.name)) {
					GetComponent<PhotonView>().RPC ("revieanimation", PhotonTargets.Others,_animationstate.name, this.GetComponent<PhotonView>().viewID);
				}
				prevanistate = _animationstate.name;
				
				
			}
			
			if (ispause) {
				return;
			} else {
				if (gametime > 0) {
					gametime -= Time.fixedDeltaTime;
				} else {
					gametime = 0;
					ispause = true;
					// getTimeUp picks the win or the loss path. The popup's active state guards
					// each path, so rewards and counts are applied only once even though this
					// branch runs on every later step.
					if(GetComponent<CPhotonNetWorkAnimation>().getTimeUp()){
						if(!uiCamera.transform.FindChild("PopUpUI/Result").gameObject.activeInHierarchy){
							
							unit.In_Victory();
							uiCamera.transform.FindChild("PopUpUI/Result").gameObject.SetActive(true);
							CPlayerData.Instance.gold+=totlagold;
							CPlayerData.Instance.wincount++;
							// Quest thresholds are 2, 4, 6, 8, 10, 13, 16 and 20 wins. Each id is
							// added once together with a 0 in timerecord, so the two lists grow
							// together; going from 5 to 6 wins adds pvp0003 and any lower id still
							// missing.
							if(CPlayerData.Instance.wincount >=2){
								if(!CPlayerData.Instance.finishquests.Contains("pvp0001")){
									CPlayerData.Instance.finishquests.Add("pvp0001");
									CPlayerData.Instance.timerecord.Add(0);
								}
							}
							if(CPlayerData.Instance.wincount >=4){
								if(!CPlayerData.Instance.finishquests.Contains("pvp0002")){
									CPlayerData.Instance.finishquests.Add("pvp0002");
									CPlayerData.Instance.timerecord.Add(0);
								}
							}
							if(CPlayerData.Instance.wincount >=6){
								if(!CPlayerData.Instance.finishquests.Contains("pvp0003")){
									CPlayerData.Instance.finishquests.Add("pvp0003");
									CPlayerData.Instance.timerecord.Add(0);
								}
							}
							if(CPlayerData.Instance.wincount >=8){
								if(!CPlayerData.Instance.finishquests.Contains("pvp0004")){
									CPlayerData.Instance.finishquests.Add("pvp0004");
									CPlayerData.Instance.timerecord.Add(0);
								}
							}
							if(CPlayerData.Instance.wincount >=10){
								if(!CPlayerData.Instance.finishquests.Contains("pvp0005")){
									CPlayerData.Instance.finishquests.Add("pvp0005");
									CPlayerData.Instance.timerecord.Add(0);
								}
							}
							if(CPlayerData.Instance.wincount >=13){
								if(!CPlayerData.Instance.finishquests.Contains("pvp0006")){
									CPlayerData.Instance.finishquests.Add("pvp0006");
									CPlayerData.Instance.timerecord.Add(0);
								}
							}
							if(CPlayerData.Instance.wincount >=16){
								if(!CPlayerData.Instance.finishquests.Contains("pvp0007")){
									CPlayerData.Instance.finishquests.Add("pvp0007");
									CPlayerData.Instance.timerecord.Add(0);
								}
							}
							if(CPlayerData.Instance.wincount >=20){
								if(!CPlayerData.Instance.finishquests.Contains("pvp0008")){
									CPlayerData.Instance.finishquests.Add("pvp0008");
									CPlayerData.Instance.timerecord.Add(0);
								}
							}
							CGameSystemManager.Instance.writePlayerData();
						}
					}else{
						// On a time-up loss the PopUpUI parent is activated before its Gameover
						// child.
						if(!uiCamera.transform.FindChild("PopUpUI/Gameover").gameObject.activeInHierarchy){
							uiCamera.transform.FindChild("PopUpUI").gameObject.SetActive(true);
							uiCamera.transform.FindChild("PopUpUI/Gameover").gameObject.SetActive(true);
							CPlayerData.Instance.losecount++;
							CGameSystemManager.Instance.writePlayerData();
						}
					}
					return;
				}
			}
		}
		// Checked on every fixed step whatever the state; the Result popup's active state again
		// keeps the rewards to one grant.
		if (GetComponent<CPhotonNetWorkAnimation> ().getWinPlayer ()) {
			ispause = true;
			if (!uiCamera.transform.FindChild ("PopUpUI/Result").gameObject.activeInHierarchy) {
				
				unit.In_Victory ();
				uiCamera.transform.FindChild ("PopUpUI/Result").gameObject.SetActive (true);
				CPlayerData.Instance.gold += totlagold;
				CPlayerData.Instance.wincount++;
				if (CPlayerData.Instance.wincount >= 2) {
					if (!CPlayerData.Instance.finishquests.Contains ("pvp0001")) {
						CPlayerData.Instance.finishquests.Add ("pvp0001");
						CPlayerData.Instance.timerecord.Add (0);
					}
				}
				if (CPlayerData.Instance.wincount >= 4) {
					if (!CPlayerData.Instance.finishquests.Contains ("pvp0002")) {
						CPlayerData.Instance.finishquests.Add ("pvp0002");
						CPlayerData.Instance.timerecord.Add (0);
					}
				}
				if (CPlayerData.Instance.wincount >= 6) {
					if (!CPlayerData.Instance.finishquests.Contains ("pvp0003")) {
						CPlayerData.Instance.finishquests.Add ("pvp0003");
						CPlayerData.Instance.timerecord.Add (0);
					}
				}
				if (CPlayerData.Instance.wincount >= 8) {
					if (!CPlayerData.Instance.finishquests.Contains ("pvp0004")) {
						CPlayerData.Instance.finishquests.Add ("pvp0004");
						CPlayerData.Instance.timerecord.Add (0);
					}
				}
				if (CPlayerData.Instance.wincount >= 10) {
					if (!CPlayerData.Instance.finishquests.Contains ("pvp0005")) {
						CPlayerData.Instance.finishquests.Add ("pvp0005");
						CPlayerData.Instance.timerecord.Add (0);
					}
				}
				if (CPlayerData.Instance.wincount >= 13) {
					if (!CPlayerData.Instance.finishquests.Contains ("pvp0006")) {
						CPlayerData.Instance.finishquests.Add ("pvp0006");
						CPlayerData.Instance.timerecord.Add (0);
					}
				}
				if (CPlayerData.Instance.wincount >= 16) {
					if (!CPlayerData.Instance.finishquests.Contains ("pvp0007")) {
						CPlayerData.Instance.finishquests.Add ("pvp0007");
						CPlayerData.Instance.timerecord.Add (0);
					}
				}
				if (CPlayerData.Instance.wincount >= 20) {
					if (!CPlayerData.Instance.finishquests.Contains ("pvp0008")) {
						CPlayerData.Instance.finishquests.Add ("pvp0008");
						CPlayerData.Instance.timerecord.Add (0);
					}
				}
				CGameSystemManager.Instance.writePlayerData ();
			}
		}
	}	

	/// <summary>
	/// Caches the joystick transforms and hides both skill buttons. In scenes with index above 0,
	/// one button is shown per skillbullet entry, up to two.
	/// </summary>
	private void setInit () {
		uiCamera = GameObject.Find ("UICamera").GetComponent<Camera> ();
		GameObject.Find ("UICamera").transform.FindChild ("HUD").FindChild ("Joystick").gameObject.SetActive(true);
		Joystick_Base = GameObject.Find ("UICamera").transform.FindChild ("HUD").FindChild ("Joystick").FindChild ("Base");
		Joystick_Stick = GameObject.Find ("UICamera").transform.FindChild ("HUD").FindChild ("Joystick").FindChild ("Base").FindChild ("Addtive");
		uiCamera.transform.FindChild ("HUD/Joystick/Canvas/Skill").gameObject.SetActive (false);
		uiCamera.transform.FindChild ("HUD/Joystick/Canvas/Skill2").gameObject.SetActive (false);
		if (Application.loadedLevel > 0) {
			if (weaponecollision.skillbullet.Length > 0) {
				uiCamera.transform.FindChild ("HUD/Joystick/Canvas/Skill").GetComponent<CButtonGetEventRight>().setSkill2(this);
				uiCamera.transform.FindChild ("HUD/Joystick/Canvas/Skill").gameObject.SetActive (true);
			}
			if (weaponecollision.skillbullet.Length > 1) {
				uiCamera.transform.FindChild ("HUD/Joystick/Canvas/Skill2").GetComponent<CButtonGetEventRight>().setSkill2(this);
				uiCamera.transform.FindChild ("HUD/Joystick/Canvas/Skill2").gameObject.SetActive (true);
			}
		}

		isInit = true;
	}

	/// <summary>
	/// The argument is ignored; the call only hides the footstep object.
	/// </summary>
	public void setJumpA (bool b) {
		transform.FindChild ("FootStep").gameObject.SetActive (false);
	}



	/// <summary>
	/// Checks only hit points, not lostcontrolltime, so jumping works while control is lost.
	/// </summary>
	public override void Jump () {
		if(CPlayerData.Instance.playerHitPoint <= 0){
			return;
		}
		
		unitCommand.Jump();
	}

	/// <summary>
	/// Adds the DeBuff only when the player isn't jumping.
	/// </summary>
	public void checkEarthquke(){
		if (!isjumping) {
			CPlayerData.Instance.addDeBuff (new DeBuff (1, 2));
		}
	}


	/// <summary>
	/// Stops the loop that MeleeAttack starts by name; both calls must use the same string.
	/// </summary>
	public override void MeleeAttackEnd () {
		StopCoroutine ("AttackCharge");
	}
	
	/// <summary>
	/// CanIAction is checked once at start; after that the loop sends AttackCharge every frame
	/// until it is stopped by name.
	/// </summary>
	IEnumerator AttackCharge () {
		
		if(!CanIAction){
			yield break;
		}
		
		while (true) {
			yield return null;
			unitCommand.AttackCharge();
		}
	}
	
	/// <summary>
	/// Needs the player alive, the match started and waittime over. The charge loop is stopped
	/// before it is started again, so only one runs at a time.
	/// </summary>
	public override void MeleeAttack () {
		
		if(CPlayerData.Instance.playerHitPoint <= 0){
			return;
		}

		if (state != PlayerState.start) {
			return;
		}

		if(waittime > 0){
			return;
		}
		

		unitCommand.Attack();
		
		StopCoroutine("AttackCharge");
		StartCoroutine("AttackCharge");
	}
	
	/// <summary>
	/// Returns true only when unit allows a skill; the skill index is then sent to other clients
	/// with this player's ID.
	/// </summary>
	public override bool SkillAttack (string s,int i) {
		
		if(CPlayerData.Instance.playerHitPoint <= 0){
			return false;
		}

		if (state != PlayerState.start) {
			return false;
		}

		if(waittime > 0){
			return false;
		}

		if(unit.CanIUseSkill()){
			unitCommand.Skill(i);
			GetComponent<PhotonView>().RPC("setSkillIndex",PhotonTargets.Others,PhotonNetwork.player.ID,i);
			return true;
		}
		
		return false;
	}

	/// <summary>
	/// Spawns the heal effect on the player; hit points are not changed here.
	/// </summary>
	public void usePotion () {
		if(healeffect != null){
			GameObject go = Instantiate(healeffect);
			go.transform.SetParent(transform);
			go.transform.localPosition = Vector3.zero;
		}
	}

	void OnCollisionEnter (Collision coll)
	{
	}

	void OnTriggerExit (Collider colHitted)
	{
	}
	
	/// <summary>
	/// Runs on every physics step while the colliders overlap. The attacker's colls_object list
	/// keeps a swing to one hit. Own weapons (root named "Player") are skipped, and only Attack,
	/// Slash or Jumpattack animations deal damage.
	/// </summary>
	void OnTriggerStay (Collider colHitted) {
		
		if (colHitted.tag.Equals ("PlayerWeapone")) {
			if(ispause){
				return;
			}

			if(colHitted.transform.root.name.Equals("Player")){
				return;
			}

			if (!colHitted.transform.root.GetComponent<CPlayer_Other> ()._animationstate.name.Equals ("Attack") && 
		        !colHitted.transform.root.GetComponent<CPlayer_Other> ()._animationstate.name.Equals ("Slash") &&
			    !colHitted.transform.root.GetComponent<CPlayer_Other> ()._animationstate.name.Equals ("Jumpattack")) {
				return;
			}
			if(CPlayerData.Instance.playerHitPoint <= 0){
				return;
			}
			if (!colHitted.transform.root.GetComponent<CPlayer_Other> ().colls_object.Contains (this.gameObject)) {
				CPlayerData.Instance.vibe ();
				colHitted.transform.root.GetComponent<CPlayer_Other> ().colls_object.Add (this.gameObject);
				// Damage is atk minus defence, held between 0 and the remaining HP: atk 120,
				// defence 30 and HP 50 give 90, capped to 50.
				int p = colHitted.transform.root.GetComponent<CPlayer_Other> ().getAtk () - CPlayerController.defence;
				if (p < 0)
					p = 0;
				if(p > CPlayerData.Instance.playerHitPoint){
					p = CPlayerData.Instance.playerHitPoint ;
				}
				int ownernumber =colHitted.transform.root.GetComponent<CPlayer_Other> ().numbertag;
				
				CPlayerData.Instance.playerHitPoint -= p;
				float curvalue = (float)CPlayerData.Instance.playerHitPoint / (float)(CPlayerData.Instance.playerMaxHitPoint*10);
				// getScorePlayer goes to all clients, this one included, with the attacker's
				// number; setHpBar goes only to others.
				GetComponent<PhotonView>().RPC("getScorePlayer",PhotonTargets.All,ownernumber,p);
				GetComponent<PhotonView>().RPC("setHpBar",PhotonTargets.Others,PhotonNetwork.player.ID,p,curvalue);
				GameObject go = Instantiate (damagefonts);
				go.transform.position = transform.position + Vector3.up * 1.6f;
				// Place values 1 to 10000 show up to five digits, each a child named by place with
				// a grandchild named by digit. 305 lights 5 under "1", 0 under "10" and 3 under
				// "100"; zero damage lights "0" under "1".
				for (int i = 1; i < 100000; i *= 10) {
					if (p / i > 0) {
						int digit = (p / i) % 10;
						go.transform.FindChild (i.ToString ()).FindChild (digit.ToString ()).gameObject.SetActive (true);

					}
				}
				if(p <=0){
					go.transform.FindChild("1").FindChild("0").gameObject.SetActive(true);
				}
				// The loss is counted and saved here; the death visuals come from the Update
				// branch.
				if (CPlayerData.Instance.playerHitPoint <= 0){
					
					CPlayerData.Instance.losecount++;
					CGameSystemManager.Instance.writePlayerData();
					
				}
			}
			uiCamera.GetComponent<CUIController>().setPlayerHitPoint();
		}else if (colHitted.tag.Equals ("Trap")) {
			if(ispause){
				return;
			}
			if(CPlayerData.Instance.playerHitPoint <= 0){
				return;
			}
			
			TrapTriggerStay(colHitted);
			
		}
	}
	
	/// <summary>
	/// unbeatabletime above zero blocks repeat trap hits; a hit starts a 3 s window. A negative
	/// shiled is applied to hit points and cleared in this branch. Otherwise damage comes from
	/// TrapLink, or from InterfaceTrap on the parent or grandparent, else 0, with no defence or HP
	/// cap.
	/// </summary>
	void TrapTriggerStay (Collider colHitted) {
		if (unbeatabletime <= 0) {
			if(!hitudio.isPlaying)hitudio.Play();
			CPlayerData.Instance.vibe();
			Camera.main.GetComponent<Animation>().Play("damaged");
			unbeatabletime = 3f;
			changetime = 0;
			playercolor.r = 1;
			playercolor.g = 1;
			playercolor.b = 1;
			GameObject effe = Instantiate (transform.FindChild ("Effect").FindChild ("Effect1").gameObject);
			effe.transform.parent = transform;
			effe.transform.parent = transform;
			effe.transform.localPosition = new Vector3 (0, 0, 0);
			effe.SetActive (true);
			delta = 0;
			int p = 0;
			if(shiled<0){
				CPlayerData.Instance.playerHitPoint += (shiled-armor);
				p = Mathf.Abs(shiled+armor);
				shiled = 0;
			}else{
				if(colHitted.GetComponent<TrapLink>()!=null){
					p = colHitted.GetComponent<TrapLink>().trapInfo.damage;
				}else
					if(colHitted.transform.parent.GetComponent<InterfaceTrap>()!=null){
					p = colHitted.transform.parent.GetComponent<InterfaceTrap>().damage;
				}else if(colHitted.transform.parent.parent.GetComponent<InterfaceTrap>()!=null){
					p = colHitted.transform.parent.parent.GetComponent<InterfaceTrap>().damage;
				}

				CPlayerData.Instance.playerHitPoint -= p;
			}
			
			float curvalue = (float)CPlayerData.Instance.playerHitPoint / (float)(CPlayerData.Instance.playerMaxHitPoint*10);
			GetComponent<PhotonView>().RPC("setHpBar",PhotonTargets.Others,PhotonNetwork.player.ID,p,curvalue);
			
			GameObject go = Instantiate (damagefonts);
			go.transform.position = transform.position + Vector3.up * 1.6f;
			for (int i = 1; i < 100000; i *= 10) {
				if (p / i > 0) {
					int digit = (p / i) % 10;
					go.transform.FindChild (i.ToString ()).FindChild (digit.ToString ()).gameObject.SetActive (true);
					
				}
			}
			
			if (CPlayerData.Instance.playerHitPoint <= 0) {
				CPlayerData.Instance.losecount++;
				CGameSystemManager.Instance.writePlayerData();
			}
			
			uiCamera.GetComponent<CUIController> ().setPlayerHitPoint ();
		}
		// Runs on every call, including during the invulnerable window.
		TrapCrashWithPlayer col = colHitted.GetComponent<TrapCrashWithPlayer> ();
		if (col != null) {
			col.Crash ();
		}
	}

	/// <summary>
	/// Same damage rule, RPCs, digits and loss count as a weapon hit in OnTriggerStay, for damage
	/// arriving with an attacker ID; a paused or dead player ignores it.
	/// </summary>
	public void setDamage(int atk,int ownid){
		if(ispause){
			return;
		}
		if(CPlayerData.Instance.playerHitPoint <= 0){
			return;
		}
		CPlayerData.Instance.vibe();
		int p = atk - CPlayerController.defence;
		if (p < 0)
			p = 0;
		if(p > CPlayerData.Instance.playerHitPoint){
			p = CPlayerData.Instance.playerHitPoint ;
		}
		
		CPlayerData.Instance.playerHitPoint -= p;
		float curvalue = (float)CPlayerData.Instance.playerHitPoint / (float)(CPlayerData.Instance.playerMaxHitPoint*10);
		GetComponent<PhotonView>().RPC("getScorePlayer",PhotonTargets.All,ownid,p);
		GetComponent<PhotonView>().RPC("setHpBar",PhotonTargets.Others,PhotonNetwork.player.ID,p,curvalue);
		GameObject go = Instantiate (damagefonts);
		go.transform.position = transform.position + Vector3.up * 1.6f;
		for (int i = 1; i < 100000; i *= 10) {
			if (p / i > 0) {
				int digit = (p / i) % 10;
				go.transform.FindChild (i.ToString ()).FindChild (digit.ToString ()).gameObject.SetActive (true);
				
			}
		}
		if(p <=0){
			go.transform.FindChild("1").FindChild("0").gameObject.SetActive(true);
		}
		if (CPlayerData.Instance.playerHitPoint <= 0){
			
			CPlayerData.Instance.losecount++;
			CGameSystemManager.Instance.writePlayerData();
			
		}
		uiCamera.GetComponent<CUIController>().setPlayerHitPoint();
	}
	private void DamagedEffect () {
		if (unitDamagedColor == null) {
			unitDamagedColor = GetComponent<UnitDamageColor> ();
		}
		
		if (unitDamagedColor == null) {
			return;
		}
		
		unitDamagedColor.PlayDamagedEffect ();
	}
	
	/// <summary>
	/// Subtracts defence with a floor of 0, but doesn't cap at remaining HP, send RPCs or update
	/// the UI.
	/// </summary>
	private void Damaged (int dmg) {
		
		dmg -= CPlayerController.defence;
		
		dmg = Mathf.Max (dmg, 0);
		
		CPlayerData.Instance.playerHitPoint -= dmg;
	}

	/// <summary>
	/// The new state goes to all clients, this one included, with this player's ID.
	/// </summary>
	public void setReadyState () {
		state = PlayerState.ready;
		GetComponent<PhotonView> ().RPC ("setPlayerState", PhotonTargets.All, PhotonNetwork.player.ID, state);
	}

	private static CNetWorkPlayerController _instance;
	public bool ispause;
	public PhotonView photonview;

	/// <summary>
	/// Returns the cached controller, else the first one found by type, else the component on the
	/// object named "Player"; returns null when none exists.
	/// </summary>
	public static CNetWorkPlayerController Instance {
		get{
			if(_instance == null)
			{
				_instance = FindObjectOfType(typeof(CNetWorkPlayerController)) as CNetWorkPlayerController;
				if (_instance == null){
					if (GameObject.Find ("Player") == null) {
						return null;
					}
					_instance = GameObject.Find ("Player").GetComponent<CNetWorkPlayerController>();
				}
			}
			return _instance;
		}
	}

}
