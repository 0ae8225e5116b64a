/*
 * Drives a boss as a frame-by-frame state machine on the inherited state field. The phases are an
 * opening roar (-1), a running countdown (0), melee or breath attacks (1, 2), a roar then a
 * horizontal dash off screen (3, 4), re-entry from either side (5, 6) and death (10, 11). A phase
 * advances when its clip's AnimationState stops being enabled or when a millisecond countdown runs
 * out. Trigger callbacks set isonplayer, which steers the attack choice. hit() applies damage,
 * spawns digit and effect objects and can jump straight to state 10.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class CBossSimple : InterfaceNonePlayer {
	int hitpoint ;
	private Transform body;
	private Animation _animation ;
	private AnimationState _animationstate ;
	private Rigidbody _rigidobdy ;
	private CPathFallow path;
	public GameObject effect;
	private CPlayerController player;
	/// <summary>
	/// Scale captured once in Start; facing is set by multiplying its x by dir, so repeated flips
	/// never compound.
	/// </summary>
	private Vector3 _localscale;
	long starttime;
	long currenttime;
	bool isonplayer;
	public CNextScene end;
	public GameObject dummy;
	private GameObject result;
	private int dir ;
	public EllipsoidParticleEmitter fire1;
	public EllipsoidParticleEmitter plasma;
	public float attack ;
	public float breath;
	public float dash;
	/// <summary>
	/// Emitter velocities captured in Start; each breath copies them and multiplies x by dir to
	/// mirror the fire.
	/// </summary>
	private Vector3 firex;
	private Vector3 plasmax;
	private long hitcurrenttime;

	// Use this for initialization
	void Start () {
		state = -1;
		hitpoint = maxhitpoint ;
		body = transform.FindChild("Body");	
		path = body.GetComponent<CPathFallow>();
		_animation = body.GetComponent< Animation>();
		_animation.Play("Roar");
		_animationstate = _animation["Roar"];
		_rigidobdy = body.GetComponent<Rigidbody>();
		float seconds = UnityEngine.Random.Range(0, 3);
		currenttime = (long)(seconds * 1000);
		_localscale = body.localScale;
		firex = fire1.worldVelocity;
		plasmax = plasma.worldVelocity;
		// Ticks are 100 ns units, so dividing by 10000 gives milliseconds; every countdown
		// subtracts the difference between now and this stamp.
		starttime = DateTime.Now.Ticks/10000;
		path.setIsAbleMove(false);
		
	}
	
	// Update is called once per frame
	void Update () {

		if(player == null){
			player = GameObject.Find("Player").GetComponent<CPlayerController>();
		}
		// While paused the body is held still and the stamp keeps moving, so paused time is never
		// taken off the countdowns.
		if( CPlayerData.Instance.ispause)
		{
			_rigidobdy.velocity = Vector3.zero;
			starttime = DateTime.Now.Ticks/10000;
			return;
		}

		if(state == -1){
			// A non-looping clip's AnimationState goes disabled when it finishes; each
			// animation-bound state waits for that.
			if(!_animationstate.enabled){
				state = 0 ;
				_animation.Play("Run");
				_animationstate = _animation["Run"];
				// Both arguments are ints, so the int overload of Random.Range returns 1 or 2, a
				// run of 1000 or 2000 ms before the next decision.
				float seconds = UnityEngine.Random.Range(1, 3);
				currenttime = (long)(seconds * 1000);
				path.setIsAbleMove(true);
			}


		}else if( state == 0){
			if(currenttime > 0){
				// With 16 ms frames, a 1000 ms countdown reaches zero after about 63 frames.
				currenttime -= (DateTime.Now.Ticks / 10000 - starttime);
			}else{		
				bool bypath = false;
				// Inside the player trigger the boss rolls for an attack only within 4 units
				// horizontally, otherwise it roars and dashes; outside the trigger it always turns
				// and breathes.
				if( isonplayer){
					if(Mathf.Abs(player.transform.position.x - body.position.x) <= 4){
						bypath = true;
					}
				}else{
					// dir is 1 when the boss is at or right of the player and -1 when left; it
					// mirrors scale, emitter velocities and the later dash.
					if(body.position.x - player.transform.position.x >= 0){
						dir = 1;

					}else{
						dir = -1;
					}
					Vector3 local = firex;
					local.x *= dir;
					fire1.worldVelocity = local;
					if(plasma != null){
						local = plasmax;
						local.x *= dir;
						plasma.worldVelocity = local ;
					}
					local = _localscale;
					local.x*= dir;
					body.localScale = local ;
					state = 2;
					_animation.Play("Attack2");
					_animationstate = _animation["Attack2"];

					path.setIsAbleMove(false);
					_rigidobdy.velocity = Vector3.zero;
					// This return also skips the starttime refresh at the end of Update for this
					// frame.
					return ;
				}
				
				if(bypath){
					// The int overload gives 0..99; with attack 30 and breath 40, rolls 0-29 melee
					// (1), 30-69 breath (2), 70-99 roar then dash (3).
					float roll = UnityEngine.Random.Range(0, 100);
					if(roll < attack && roll >= 0){

						
						
						state =1 ;
						if( body.position.x - player.transform.position.x >= 0){
							dir = 1;					
						}else{
							dir = -1;
						}					
						Vector3 local = _localscale;
						local.x *= dir;
						body.localScale = local ;
						_animation.Play("Attack");
						_animationstate = _animation["Attack"];

					}else if( roll < attack + breath && roll >= attack){

					
						state = 2;
						if(body.position.x - player.transform.position.x >= 0){
							dir = 1;
							
						}else{
							dir = -1;
						}
						Vector3 local = firex;
						local.x *= dir;
						fire1.worldVelocity = local;
						if(plasma != null){
							local = plasmax;
							local.x *= dir;
							plasma.worldVelocity = local ;
						}
						local = _localscale;
						local.x*= dir;
						body.localScale = local ;
						_animation.Play("Attack2");
						_animationstate = _animation["Attack2"];

					}else{
						state = 3;
						if(body.position.x - player.transform.position.x >= 0){
							dir = 1;
							
						}else{
							dir = -1;
						}
						Vector3 local = _localscale;
						local.x *= dir;
						body.localScale = local ;

						_animation.Play("Roar");
						_animationstate = _animation["Roar"];
					}

				}
				else{
					state = 3;
					if(body.position.x - player.transform.position.x >= 0){
						dir = 1;

					}else{
						dir = -1;
					}
					Vector3 local = _localscale;
					local.x *= dir;
					body.localScale = local ;
					_animation.Play("Roar");
					_animationstate = _animation["Roar"];

				}
				// Each branch reaching here stops the path and the body, so the boss stands
				// through the chosen clip.
				path.setIsAbleMove(false);
				_rigidobdy.velocity = Vector3.zero;
			}

		}else if( state == 1 || state == 2){
			if(!_animationstate.enabled){
				state = 0 ;
				_animation.Play("Run");
				_animationstate = _animation["Run"];
				float seconds = UnityEngine.Random.Range(1, 3);
				
				currenttime = (long)(seconds * 1000);
				
				path.setIsAbleMove(true);
				
			}

		}else  if( state == 3){
			if(!_animationstate.enabled){
				state = 4 ;
				_animation.Play("Dash");
				_animationstate = _animation["Dash"];
			}

		}else if( state == 4){

			// For dir 1 the velocity is (-7.5, 0, 0), charging toward the side the player was on
			// when dir was set.
			_rigidobdy.velocity = Vector3.left *dir * 1.5f * 5;


			// The body must be a fifth of the view width past either edge; the side it leaves by
			// picks the re-entry state.
			if(Camera.main.WorldToViewportPoint(body.position).x < -0.2){
				_rigidobdy.velocity = Vector3.zero ;
				state = 5 ;
			}else if(Camera.main.WorldToViewportPoint(body.position).x > 1.2){
				_rigidobdy.velocity = Vector3.zero ;
				state = 6 ;
			}


		}else if( state == 5){
			state = 0 ;
			_animation.Play("Run");
			_animationstate = _animation["Run"];
			// Int overload plus 2 gives 3 or 4 seconds, a longer run than after an attack.
			float seconds = UnityEngine.Random.Range(1, 3) + 2;
			currenttime = (long)(seconds * 1000);
			path.setleft();


		}else if( state == 6){

			state = 0 ;
			_animation.Play("Run");
			_animationstate = _animation["Run"];
			float seconds = UnityEngine.Random.Range(1, 3)  + 2;
			currenttime = (long)(seconds * 1000);
			path.setright();

		}else if( state == 10){
			// hit() sets 10 and ignores later hits; moving to 11, which has no handler, means
			// end.next() runs only once.
			state = 11;
			end.next();
		}
		if(hitcurrenttime > 0){
			hitcurrenttime -= (DateTime.Now.Ticks / 10000 - starttime);
		}
		starttime = DateTime.Now.Ticks/10000;
	
	}
	public override void addBuff(int i){
		
	}
	
	public override void addDeBuff(int i){
		
	}
	
	public override void reset(){

	}
	private void UpdateHpBar(float hitpoint , float maxhitpoint ){
		// The bar is fetched lazily from BossHpBar.ins; while neither exists the update is
		// skipped. 250 of 1000 fills 0.25.
		if(hpbar == null && BossHpBar.ins != null){
			hpbar = BossHpBar.ins.hpbar ;
		}
		if(hpbar != null){
			hpbar.fillAmount = hitpoint/maxhitpoint ;
		}
	}
	public override void hit(int a, float x , float s , float r){
		if( state >= 10)
			return ;
		hitpoint -= a ;
		hitcurrenttime = 200;
		GameObject dam = GameObject.Instantiate(font);
		dam.transform.position = body.position + Vector3.up*1.6f;
		// Shows up to five decimal digits: for a = 352, children "1"/"2", "10"/"5" and "100"/"3"
		// are enabled, and i = 1000 is skipped since 352/1000 is 0. Zero or negative damage shows
		// no digits.
		for(int i = 1 ;i < 100000; i*= 10){
			if(a/i > 0){
				int digit = a/i%10;
				dam.transform.FindChild(i.ToString()).FindChild(digit.ToString()).gameObject.SetActive(true);
			}
		}
		if( hitpoint <= 0){
			state = 10;
			// The lap time at death is stored as the finish time.
			CPlayerData.Instance.finishlaptime =  CPlayerData.Instance.laptime;
			_animation.Play("Dead");
			_animationstate = _animation["Dead"];
			path.setIsAbleMove(false);
			_rigidobdy.velocity = Vector3.zero;
		}

		GameObject eff = GameObject.Instantiate(effect);
		eff.transform.position = body.position;
		eff.SetActive(true);
		UpdateHpBar((float)hitpoint, (float)maxhitpoint);
	}
	
	public override int getHitPoint(){
		return hitpoint ;
	}
	
	
	void OnCollisionEnter(Collision coll) {
		
	}
	void OnTriggerExit(Collider collider){
		if( collider.tag.Equals("PlayerTrigger")){
			isonplayer = false;
		}
	}
	void OnTriggerStay(Collider collider){
		// isonplayer is raised on each physics step the player trigger overlaps, except while
		// paused, and lowered on exit.
		if( CPlayerData.Instance.ispause)
			return ;
		if(collider.tag.Equals("PlayerTrigger")) {
			isonplayer = true;
		}
	}
}
