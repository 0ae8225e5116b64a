/*
 * Drives an enemy through a numeric state machine kept in the inherited state field. State 0 idles
 * for waittime seconds and 1 walks its path for Walkningtime seconds; 10 and 12 run and end an
 * attack; 20 staggers after a hit; 30 or more plays death and removes the object. Start loads hit
 * points, attack, resistance and gold from CGameSystemManager by object name. Update advances the
 * timers by the wall-clock milliseconds since the previous frame, hit applies damage and picks
 * stagger or death, and OnTriggerStay starts attacks while the player trigger overlaps.
 */
using UnityEngine;
using System;

public class CHeavyWorriorController : InterfaceNonePlayer {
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
	public float Walkningtime;
	public float activedistance;
	public float prevrot;
	public GameObject effect;
	/// <summary>
	/// Milliseconds left in the current idle or walk phase, reduced in Update by the time since the
	/// previous frame.
	/// </summary>
	private long currenttime;
	/// <summary>
	/// Wall-clock time in milliseconds at the end of the previous Update; DateTime ticks are 100
	/// ns, so dividing by 10000 gives milliseconds.
	/// </summary>
	private long starttime;
	/// <summary>
	/// Milliseconds left after an accepted hit during which hit ignores further damage; set to 200
	/// in hit.
	/// </summary>
	private long hitcurrenttime;
	/// <summary>
	/// Body scale captured in Start; state 10 negates x from this copy rather than from the current
	/// scale, so repeated flips never compound.
	/// </summary>
	private Vector3 localscale;
	private Vector3 _localscale;
	private Vector3 hpscale;
	private Vector3 _hpscale;
	/// <summary>
	/// Hit bar position: x follows the body each frame, while y and z keep the values Start read.
	/// </summary>
	private Vector3 hpbarpos;
	/// <summary>
	/// True while a PlayerTrigger collider overlaps; while it holds, state 10 does not fall through
	/// to recovery.
	/// </summary>
	private bool isplayer = false;
	private int tempcount = 0;
	public bool seeHero;

	// Use this for initialization
	void Start() {
		hitpoint = maxhitpoint;
		body = this.transform.FindChild("Body");
		_animation = body.GetComponent<Animation>();
		path = body.GetComponent<CPathFallow>();
		_rigidbody = body.GetComponent<Rigidbody>();
		state = 0;
		_animation.Play("Idle");
		_animationstate = _animation["Idle"];
		// Seconds to milliseconds; for example, waittime 1.5 gives 1500.
		currenttime = (long)(waittime * 1000);
		path.setIsAbleMove(false);
		hpbar.transform.parent.gameObject.SetActive(false);
		localscale = body.localScale;
		hpscale = hpbar.transform.parent.localScale;
		_hpscale = hpscale;
		hpbarpos = new Vector3(hpbar.transform.parent.position.x, hpbar.transform.parent.position.y, hpbar.transform.parent.position.z);
		// Gold child 1 starts active; children 2 and 3 are optional and start hidden.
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
		// The entry is read by index as hit points, attack, resistance and gold; an empty array
		// keeps the inspector values.
		int[] data = CGameSystemManager.Instance.getMobData(name);
		if(data.Length>0) {
			_hp = data[0];
			_atk = data[1];
			_regist = data[2];
			_gold = data[3];
			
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
			// Every child CObjects gets the looked-up attack and starts inactive.
			CObjects[] objs = GetComponentsInChildren<CObjects>();
			for(int i = 0;i< objs.Length;i++) {
				objs[i].atk = _atk;
				objs[i].gameObject.SetActive(false);
			}
		}
		// A mob tied to a quest the player already finished disables itself and returns before
		// starttime is set.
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
		// Looked up by name until found; OnTriggerStay may also fill it from the collider's root.
		if(player == null) {
			player = GameObject.Find("Player").transform;
		}
		if(CPlayerData.Instance.ispause) {
			path.setIsAbleMove(false);
			_rigidbody.velocity = Vector3.zero;
			return;
		}
		if(state == 1) {
			path.setIsAbleMove(true);			
		}
		hpbarpos.x = body.position.x;
		hpbar.transform.parent.position = hpbarpos;
		if (state == 0) {
			// Idle countdown: with 1000 ms left and frames 16 ms apart, about 63 frames pass
			// before walking starts.
			if(currenttime > 0) {
				currenttime -= System.DateTime.Now.Ticks / 10000 - starttime;
			}else {
				state = 1;
				currenttime = (long)(Walkningtime * 1000);
				_animation.Play("Walk");
				_animationstate = _animation["Walk"];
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
			// Attack: the body faces the player by negating scale x when the player is to its
			// right. The attack ends only after the clip stops and the player has left the
			// trigger; until then OnTriggerStay replays the clip.
			_localscale = localscale;
			if(body.position.x - player.position.x < 0) {
				_localscale.x = localscale.x * -1;
			}
			body.localScale = _localscale;
			if(!_animationstate.enabled && !isplayer) {		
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
			// Stagger: horizontal speed decays by 15% per frame (10, then 8.5, then 7.225). It is
			// zeroed when the body is within 0.4 units of any path point.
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
			// Dying: the state is pinned at 31 until the Dead clip stops. Then the hit bar is
			// hidden and the component is disabled, so Update no longer runs.
			state = 31;
			if(!_animationstate.enabled) {
				hpbar.transform.parent.gameObject.SetActive(false);
				enabled = false; 
				// Killing the current quest's mob records the quest in finishquests once, with a
				// timerecord entry of 0. It then moves the quest to prevquest and clears the
				// active quest.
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
		// Hit immunity counts down with the same per-frame elapsed time.
		if(hitcurrenttime > 0) {
			hitcurrenttime -= System.DateTime.Now.Ticks / 10000 - starttime;
		}
		// Runs last so that the next frame measures only its own elapsed time.
		starttime = System.DateTime.Now.Ticks / 10000;
	}
	
	public override void addBuff(int i) {

	}
	
	public override void addDeBuff(int i) {
		
	}
	
	public override void reset() {
		
	}
	
	/// <summary>
	/// a is damage, x is the attacker's x position, and r lowers resistance in the stagger roll; s
	/// is not read here. Hits are ignored during recovery, while dying, or within 200 ms of the
	/// last accepted hit.
	/// </summary>
	public override void hit(int a,float x,float s,float r) {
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
		path.setIsAbleMove(false);
		Vector3 v = _rigidbody.velocity;
		v.x = 0;
		_rigidbody.velocity = v;
		// Knockback points away from the attacker; if x equals the body's x, dir keeps its
		// previous value.
		if (x - body.position.x < 0) {
			dir = 1;
		}
		if (x - body.position.x > 0) {
			dir = -1;
		}
		// Motion is cleared when the body is within 1 unit of a path point.
		for(int i = 0;i < path.Path.Points.Length;i++) {
			if(Mathf.Abs(path.Path.Points[i].position.x - body.position.x) <= 1) {
				_rigidbody.velocity = Vector3.zero;
			}				
		}
		GameObject go = Instantiate(effect);
		go.transform.position = body.position;
		go.SetActive(true);
		if(hitpoint>0) {
			GameObject f = Instantiate(font);
			f.transform.position = body.position + Vector3.up * 1.6f;
			// Damage is shown digit by digit: the child is named by place value (1 to 10000) and
			// the grandchild by digit. For a = 345, places 1, 10 and 100 show 5, 4 and 3, and at i
			// = 1000 a / i is 0, so higher places stay hidden. Above 99999, only the low five
			// digits show.
			for(int i=1;i<100000;i*=10) {
				if(a / i> 0) {
					int digit = (a / i) % 10;
					f.transform.FindChild(i.ToString()).FindChild(digit.ToString()).gameObject.SetActive(true);
				}
			}
			// Stagger chance: roll is 0 to 99 and must exceed regist − r. With regist 60 and r 10,
			// rolls 51 to 99 succeed, which is 49%. The push is applied only if Hit is not already
			// the current clip.
			int roll = UnityEngine.Random.Range(0, 100);
			if(roll > regist - r) {
				state = 20;
				if(!_animationstate.clip.name.Equals("Hit")) {						
					_animation.Play("Hit");
					_animationstate = _animation["Hit"];							
					_rigidbody.AddForce(300 * dir, 0, 0);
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

	/// <summary>
	/// Clearing this lets state 10 move to recovery once the current attack clip ends.
	/// </summary>
	void OnTriggerExit(Collider collider) {
		if(collider.tag.Equals("PlayerTrigger")) {
			isplayer = false;
		}
	}
	
	/// <summary>
	/// Runs every physics step while colliders overlap. In idle or walk it switches to attacking;
	/// in state 10 it restarts the clip after each play ends, with the path frozen throughout.
	/// States above 10 are left alone.
	/// </summary>
	void OnTriggerStay(Collider collider) {
		if(CPlayerData.Instance.ispause) {
			return;
		}
		if(collider.tag.Equals("PlayerTrigger")) {
			if (player == null)
			    player = collider.transform.root;
			isplayer = true;
			if(state <= 10) {
				if(state != 10) {
					// With seeHero set, the body is also turned to y −90 or 90 toward the
					// collider.
					if (seeHero) {
						if (collider.transform.position.x < body.position.x)
							this.body.rotation = Quaternion.Euler(0, -90, 0);
						else
							this.body.rotation = Quaternion.Euler(0, 90, 0);
					}
					_animation.Play("Attack");
					_animationstate = _animation["Attack"];
					state = 10;
				}else {
					if(!_animationstate.enabled) {						
						_animation.Play("Attack");
						_animationstate = _animation["Attack"];						
					}
				}
				path.setIsAbleMove(false);
				Vector3 v = _rigidbody.velocity;
				v.x = 0;
				_rigidbody.velocity = v;
			}
		}
	}
}
