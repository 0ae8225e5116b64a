/*
 * Drives an enemy through a numeric state machine kept in the inherited state field. State 0
 * idles, 1 runs its path, 10 to 12 attack and recover, 20 staggers, and 30 or more dies and
 * removes the object. Start normalizes the object name, then loads base stats by that name and
 * scales them by a multiplier per scene and game level. Update damps horizontal velocity and
 * advances timers by the wall-clock milliseconds between frames. hit applies damage, knockback and
 * effects; OnTriggerStay starts attacks while the player trigger overlaps; shot spawns a
 * projectile when called from outside the class.
 */
using UnityEngine;
using System;

public class CSimpleMob : InterfaceNonePlayer  {
	private int hitpoint = 0;
	private int dir = 0;
	private Animation _animation;
	private AnimationState _animationstate;
	private Rigidbody _rigidbody;
	private CPathFallow path;
	private Transform body;
	private Transform player;
	public float revivetime;
	public float waittime;
	public float runningtime;
	public float activedistance;
	public float prevrot;
	public GameObject effect;
	public GameObject bullet;
	public Transform point;
	/// <summary>
	/// Milliseconds left in the 200 ms window after an accepted hit, during which further hits are
	/// ignored.
	/// </summary>
	private long hitcurrenttime;
	private long currenttime;
	/// <summary>
	/// Wall-clock milliseconds (ticks / 10000) at the end of the last Update, including paused
	/// frames.
	/// </summary>
	private long starttime;
	private Vector3 localscale;
	private Vector3 _localscale;
	private Vector3 hpscale;
	private Vector3 _hpscale;
	private Vector3 hpbarpos;
	/// <summary>
	/// True while a PlayerTrigger collider overlaps; set and cleared by the trigger handlers.
	/// </summary>
	private bool isplayer;
	private int tempcount = 0;

	/// <summary>
	/// Particle prefab loaded from Resources in Start and cloned by PlayDamagedEffect.
	/// </summary>
	private GameObject hitParticles;
	private UnitDamageColor unitDamageColor;

	/// <summary>
	/// Strips a trailing space-separated word in parentheses so the stat lookup uses the base name:
	/// "Slime Blue (2)" splits into three words and becomes "Slime Blue". "Slime(2)" has no
	/// separate last word starting with "(" and stays as it is.
	/// </summary>
	void FixName() {
		string mobname = gameObject.name;
		if (mobname.EndsWith(")")) {
			string[] words = mobname.Split(' ');
			string last = words[words.Length - 1];
			if (last.StartsWith("(")) {
				string trimmed = string.Empty;
				int count = words.Length - 1;
				for (int i=0; i<count; ++i) {
					trimmed += words[i];
					if (i < (count - 1))
						trimmed += " ";
				}
				gameObject.name = trimmed;
			}
		}
	}

	// Use this for initialization
	void Start() {

		// Must run before getMobData, which is keyed by name.
		FixName();

		hitParticles = Resources.Load<GameObject>("Effect/damaged_01");
		// Added at runtime; PlayDamagedEffect triggers its monster flash.
		unitDamageColor = gameObject.AddComponent<UnitDamageColor>();
		hitpoint = maxhitpoint;
		body = this.transform.FindChild("Body");
		_animation = body.GetComponent<Animation>();
		path = body.GetComponent<CPathFallow>();
		_rigidbody = body.GetComponent<Rigidbody>();
		state = 0;
		_animation.Play("Idle");
		_animationstate = _animation["Idle"];
		currenttime = (long)(waittime * 1000);
		path.setIsAbleMove(false);
		hpbar.transform.parent.gameObject.SetActive(false);
		localscale = body.localScale;
		hpscale = hpbar.transform.parent.localScale;
		_hpscale = hpscale;
		hpbarpos = new Vector3(hpbar.transform.parent.position.x, hpbar.transform.parent.position.y, hpbar.transform.parent.position.z);
		gold.transform.FindChild("1").gameObject.SetActive(true);
		if (gold.transform.FindChild("2")!=null) {
			gold.transform.FindChild("2").gameObject.SetActive(false);			
		}
		if (gold.transform.FindChild("3")!=null) {
			gold.transform.FindChild("3").gameObject.SetActive(false);
		}
		int _hp = -1;
		int _atk = -1;
		int _regist = -1;
		int _gold = -1;
		if (CGameSystemManager.Instance != null)
		{
			int[] data = CGameSystemManager.Instance.getMobData(name);
			// Multipliers per scene and player game level are applied element-wise and truncated.
			// Base hit points 100 with multiplier 1.5 give 150, and attack 7 with 1.25 gives 8.
			float[] increaseData = CGameSystemManager.Instance.getMobIncreaseData(Application.loadedLevelName, CPlayerData.Instance.gamelevel);
			// Without data, the inspector values stay in place.
			if (data != null && data.Length>0) {
				_hp = (int)(data[0] * increaseData[0]);
				_atk = (int)(data[1] * increaseData[1]);
				_regist = (int)(data[2] * increaseData[2]);
				_gold = (int)(data[3] * increaseData[3]);
				
				maxhitpoint = _hp;
				hitpoint = maxhitpoint;
				atk = _atk;
				regist = _regist;
				gold.transform.FindChild("1").GetComponent<CGoldController>().totalgold = _gold;
				if(gold.transform.FindChild("2") != null) {
					gold.transform.FindChild("2").GetComponent<CGoldController>().totalgold = _gold;	
				}
				if(gold.transform.FindChild("3") != null) {
					gold.transform.FindChild("3").GetComponent<CGoldController>().totalgold = _gold;
				}
				// Every child CObjects gets the scaled attack and starts inactive.
				CObjects[] objs = GetComponentsInChildren<CObjects>();
				for(int i = 0;i< objs.Length;i++) {
					objs[i].atk = _atk;
					objs[i].gameObject.SetActive(false);
				}

				// A body carrying CReturnToBody also gets the scaled attack.
				if (body.GetComponent<CReturnToBody>() != null) {
					body.GetComponent<CReturnToBody>().atk = atk;
				}
			}
		}
		// A mob tied to an already finished quest disables itself and returns before starttime is
		// set.
		if(questIndex.Length> 0) {
			for(int i = 0;i<CPlayerData.Instance.finishquests.Count;i++) {
				if(CPlayerData.Instance.finishquests[i].Equals(questIndex)) {
					gameObject.SetActive(false);
					return;
				}
			}
		}
		starttime = System.DateTime.Now.Ticks / 10000;
	}
	
	// Update is called once per frame
	void Update() {
		// Horizontal velocity loses 10% every frame, paused or not, so a speed of 5 fades to 4.5,
		// then 4.05.
		Vector3 velocity = _rigidbody.velocity;
		velocity.x *= 0.9f;
		_rigidbody.velocity = velocity;
		if(player == null) {
			player = GameObject.Find("Player").transform;
		}
		if(CPlayerData.Instance.ispause) {
			path.setIsAbleMove(false);
			_rigidbody.velocity = Vector3.zero;
			// Resetting starttime while paused keeps paused time out of the next countdown.
			starttime = System.DateTime.Now.Ticks / 10000;
			return;
		}
		if(state == 1) {
			path.setIsAbleMove(true);			
		}
		// The hit bar follows the body, 2.74 units above it.
		hpbarpos.x = body.position.x;
		hpbarpos.y = body.position.y + 2.74f;
		hpbarpos.z = body.position.z;
		hpbar.transform.parent.position = hpbarpos;
		if (state == 0) {
			// Idle countdown by the elapsed milliseconds since the last frame.
			if(currenttime > 0) {
				currenttime -= System.DateTime.Now.Ticks / 10000 - starttime;
			}else {
				state = 1;
				// Run phase length in milliseconds.
				currenttime = (long)(runningtime * 1000);
				_animation.Play("Run");
				_animationstate = _animation["Run"];
				path.setIsAbleMove(true);
			}
		}else if(state == 1) {
			if(currenttime > 0) {
				currenttime -= System.DateTime.Now.Ticks / 10000 - starttime;
			}else {
				state = 0;
				currenttime = (long)(waittime * 1000);
				_animation.Play("Idle");
				_animationstate = _animation["Idle"];
				path.setIsAbleMove(false);
				Vector3 v = _rigidbody.velocity;
				v.x = 0;
				_rigidbody.velocity = v;
			}
		}else if(state == 10) {
			// For one frame, the body faces the player by negating scale x when the player is to
			// its right; then the state moves to 11.
			_localscale = localscale;
			if(body.position.x - player.position.x < 0) {
				_localscale.x = localscale.x * -1;
			}
			body.localScale = _localscale;
			state = 11;
		}else if(state == 11) {
			if(!_animationstate.enabled) {	//enabled가 false일때
				state = 12;
				Vector3 v = _rigidbody.velocity;
				v.x = 0;
				_rigidbody.velocity = v;
			}
		}else if(state == 12) {
			// Recovery lasts one frame and returns to idle with a fresh wait.
			state = 0;
			currenttime = (long)(waittime * 1000);
			_animation.Play("Idle");
			_animationstate = _animation["Idle"];
			path.setIsAbleMove(false);
			Vector3 _v = _rigidbody.velocity;
			_v.x = 0;
			_rigidbody.velocity = _v;
		}else if(state == 20) {
			// Combined with the 0.9 damping at the top of Update, stagger keeps 76.5% of
			// horizontal speed per frame. Speed is zeroed within 0.4 units of any path point.
			Vector3 v = _rigidbody.velocity;
			v.x *= 0.85f;
			_rigidbody.velocity = v;
			for(int i = 0;i < path.Path.Points.Length;i++) {
				if(Mathf.Abs(path.Path.Points[i].position.x - body.position.x) <= 0.4f) {
					_rigidbody.velocity = Vector3.zero;
				}				
			}
			if(!_animationstate.enabled) {
				state = 0;
				currenttime = (long)(waittime * 1000);
				_animation.Play("Idle");
				_animationstate = _animation["Idle"];
				path.setIsAbleMove(false);
				Vector3 _v = _rigidbody.velocity;
				_v.x = 0;
				_rigidbody.velocity = _v;
			}
		}else if(state >= 30) {
			// The state is pinned at 31 until the Dead clip stops; then quest credit is recorded
			// and the object is destroyed.
			state = 31;
			if(!_animationstate.enabled) {
				// Killing the current quest's mob records the quest in finishquests once, with a
				// timerecord entry of 0, sets prevquest and clears the active quest.
				if(questIndex.Length > 0 && questIndex.Equals(CPlayerData.Instance.questIndex)) {
					bool finished = false;
					for(int i=0;i<CPlayerData.Instance.finishquests.Count;i++) {
						if(CPlayerData.Instance.finishquests[i].Equals(questIndex)) {
							finished = true;
						}
					}
					if(!finished) {
						CPlayerData.Instance.finishquests.Add(questIndex);
						CPlayerData.Instance.timerecord.Add(0);
					}
					CPlayerData.Instance.prevquest = questIndex;
					CPlayerData.Instance.questIndex = string.Empty;
					CPlayerData.Instance.isonplay = true;
					GameObject.Find("UICamera/HUD/Canvas2/Resource_tap/Complete").GetComponent<Animation>().Play();
				}
				Destroy(gameObject);
			}
		}
		
		if(hitcurrenttime > 0) {
			hitcurrenttime -= System.DateTime.Now.Ticks / 10000 - starttime;
		}
		// Runs last so that the next frame measures only its own elapsed time.
		starttime = System.DateTime.Now.Ticks / 10000;
	}
	
	/// <summary>
	/// Rotates the bullet template before cloning so that the clone inherits the rotation. A
	/// negative body scale x gives z 90 and travel along x +1; a positive scale adds y 180 and
	/// travel along −1. A template named Fire instead aims from the body at the player's position
	/// lowered by 0.1, normalized.
	/// </summary>
	public void shot() {
		if(body.localScale.x < 0) {
			bullet.transform.eulerAngles = new Vector3(0, 0,90);
		}
		if(body.localScale.x > 0) {
			bullet.transform.eulerAngles = new Vector3(0, 180,90);
		}
		if(bullet.name.Equals("Fire")) {
			bullet.transform.LookAt(player.position);
		}
		GameObject go = Instantiate(bullet);
		go.transform.position = point.position;
		// The clone carries the scaled attack from Start.
		go.GetComponent<CArrowComponent>().atk = atk;
		if(body.localScale.x < 0) {
			go.GetComponent<CArrowComponent>().direction.x = 1;
		}
		if(body.localScale.x > 0) {
			go.GetComponent<CArrowComponent>().direction.x = -1;
		}
		if(bullet.name.Equals("Fire")) {
			Vector3 aim = (player.position - (Vector3.up*0.1f)) - body.position;
			aim.Normalize();
			go.GetComponent<CArrowComponent>().direction = aim;
		}
		go.SetActive(true);
	}
	
	public override void addBuff(int i) {

	}
	
	public override void addDeBuff(int i) {
		
	}
	
	public override void reset() {
		
	}

	/// <summary>
	/// Exposes the state machine's current value to other code.
	/// </summary>
	public int getState() {
		return state;
	}
	
	/// <summary>
	/// Records this mob as the hero's latest fight before the ignore checks, so ignored hits update
	/// it too. a is damage, x is the attacker's x position, and r reduces resistance in the stagger
	/// roll; s is not read.
	/// </summary>
	public override void hit(int a,float x,float s,float r) {

		Hero.ins.timeLastFight = Time.time;
		Hero.ins.monsterLastFight = this;

		if(state == 12) {
			return;
		}
		if(state >= 30) {
			return;
		}
		if(hitcurrenttime > 0) {
			return;
		}
		hitcurrenttime = 200;
		hitpoint-= a;
		hpbar.transform.parent.gameObject.SetActive(true);
		hpbar.fillAmount = (float)hitpoint / (float)maxhitpoint;
		if(path != null) {
			path.setIsAbleMove(false);
		}
		Vector3 v = _rigidbody.velocity;
		v.x = 0;
		_rigidbody.velocity = v;

		// Particles and a color flash play on every accepted hit, lethal or not.
		PlayDamagedEffect(dir, 8f);

		// Knockback points away from the attacker; if x equals the body's x, dir keeps its
		// previous value.
		if (x - body.position.x < 0) {
			dir = 1;
		}
		if (x - body.position.x > 0) {
			dir = -1;
		}
		// Every accepted hit pushes the body sideways and upward, whatever the stagger roll gives.
		_rigidbody.AddForce(300 * dir, 200, 0);
		GameObject go = Instantiate(effect);
		go.transform.position = body.position;
		go.SetActive(true);
		if(hitpoint>0) {
			GameObject f = Instantiate(font);
			f.transform.position = body.position + Vector3.up * 1.6f;
			// With a = 1204, places 1, 10, 100 and 1000 show 4, 0, 2 and 1. An inner zero still
			// shows because a / i stays positive.
			for(int i=1;i<100000;i*=10) {
				if(a / i> 0) {
					int digit = (a / i) % 10;
					f.transform.FindChild(i.ToString()).FindChild(digit.ToString()).gameObject.SetActive(true);
				}
			}
			// With regist 30 and r 0, rolls 31 to 99 stagger, which is 69%; if regist − r is 99 or
			// more, no roll staggers.
			int roll = UnityEngine.Random.Range(0, 100);
			if(roll > regist - r) {
				
				state = 20;
				if(!_animationstate.clip.name.Equals("Damage")) {						
					_animation.Play("Damage");
					_animationstate = _animation["Damage"];							
				}
			}
		}else {
			// A lethal hit plays Dead and a smaller push; entering state 30 also spawns the damage
			// number and a gold drop scaled by 4.
			_animation.Play("Dead");
			_animationstate = _animation["Dead"];
			_rigidbody.AddForce(100 * dir, 0, 0);
			if(state < 30) {
				state = 30;
				GameObject f = Instantiate(font);
				f.transform.position = body.position + Vector3.up * 1.6f;
				for(int i=1;i<100000;i*=10) {
					if(a / i> 0) {
						int digit = (a / i) % 10;
						f.transform.FindChild(i.ToString()).FindChild(digit.ToString()).gameObject.SetActive(true);
					}
				}
				GameObject gol = Instantiate(gold);
				gol.transform.localScale = new Vector3(4,4,4);
				gol.transform.position = body.position + Vector3.up * 2.5f;
				gol.SetActive(true);
			}
		}
	}
	
	public override int getHitPoint() {
		return hitpoint;
	}
	
	void OnCollisionEnter(Collision coll) {
	}

	void OnTriggerExit(Collider collider) {
		if(collider.tag.Equals("PlayerTrigger")) {
			isplayer = false;
		}
	}
	
	/// <summary>
	/// Runs every physics step while colliders overlap. In idle or run it starts the Attack clip
	/// and moves to state 10; in state 10 it replays the clip after each play ends. The path stays
	/// frozen for states 10 and below.
	/// </summary>
	void OnTriggerStay(Collider collider) {
		if(CPlayerData.Instance.ispause) {
			return;
		}
		if(collider.tag.Equals("PlayerTrigger")) {
			if (player == null)
			    player = collider.transform.root;
			isplayer = true;
			if(path != null) {
				path.outOfPath = false;
			}
			if(state <= 10) {
				if(state != 10) {
					if(_animation != null) {
						_animation.Play("Attack");
						_animationstate = _animation["Attack"];
					}
					state = 10;
				}else {
					if(!_animationstate.enabled) {
						if(_animation != null) {		
							_animation.Play("Attack");
							_animationstate = _animation["Attack"];						
						}
					}
				}
				if(path != null) {				
				path.setIsAbleMove(false);
				}
			}
		}
	}

	/// <summary>
	/// Clones the hit particles 0.5 units toward negative z from the body, then flashes the body
	/// color through UnitDamageColor.
	/// </summary>
	private void PlayDamagedEffect(int dir, float power) {

		GameObject go = Instantiate(hitParticles);
		var pos = body.position;
		pos.z -= 0.5f;
		go.transform.position = pos;
		go.SetActive(true);
		unitDamageColor.PlayDamagedEffectForMonster();
	}
}
