/*
 * Runs a boss as a state machine on the inherited state field. An idle countdown of attackcycle
 * seconds alternates with Attack01, and every second accepted hit sends it through a forward
 * Fading clip, a jump to one of the points transforms and a reversed Fading clip. Heavy damage
 * takes a longer route that adds Attack02 and fades again to another point. pointshot spawns
 * missile waves over cached target x positions, and shot fires a directional attack. Death (state
 * 40) leads either to a result popup or to a camera fade that pauses the game and shows
 * enddirection.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

public class CCatcherBoss : InterfaceNonePlayer {
	public float attackcycle ;
	int hitpoint ;
	private Transform body;
	private Animation _animation ;
	private AnimationState _animationstate ;
	private Rigidbody _rigidobdy ;
	public GameObject attack ;
	public GameObject effect ;
	public List<Transform> points = new List<Transform>();
	public List<Transform>  misslepoint = new List<Transform>();
	public GameObject missle;
	private CPlayerController player;
	long starttime ;
	long currenttime;
	public List<Transform> targetpoint1 = new List<Transform>();
	public List<Transform> targetpoint2 = new List<Transform>();
	public List<Transform> targetpoint3 = new List<Transform>();
	/// <summary>
	/// Working copies of the target positions; pointshot removes entries as it picks them and
	/// refills all three lists after each wave.
	/// </summary>
	private List<Vector3> t1 =new List<Vector3>();
	private List<Vector3> t2 =new List<Vector3>();
	private List<Vector3> t3 =new List<Vector3>();
	public Transform attackpoint ;
	/// <summary>
	/// hitcount and adddamage gather accepted hits toward the next fade; hitcount resets every
	/// second hit, adddamage only on the heavy route.
	/// </summary>
	private int hitcount;
	private int adddamage ;
	private long wait = 1000;
	private GameObject result;
	public GameObject enddirection;
	public GameObject dummy;
	/// <summary>
	/// Hit cooldown in ms; hit() ignores damage while it is above zero.
	/// </summary>
	private long hitcurrenttime;


	// Use this for initialization
	void Start () {
		state = 0 ;
		hitpoint = maxhitpoint ;
		body = transform.FindChild("Body");
		_animation = body.GetComponent< Animation>();
		_animation.Play("Idle");
		_animationstate = _animation["Idle"];
		// attackcycle is in seconds; 2.5 gives a 2500 ms idle countdown.
		currenttime = (long)(attackcycle * 1000);
		starttime = DateTime.Now.Ticks/10000;

		for(int i = 0 ;i < targetpoint1.Count; i++){
			t1.Add(targetpoint1[i].position);
		}
		for(int i = 0 ;i < targetpoint2.Count; i++){
			t2.Add(targetpoint2[i].position);
		}
		for(int i = 0 ;i < targetpoint3.Count; i++){
			t3.Add(targetpoint3[i].position);
		}

	
	}
	
	// Update is called once per frame
	void Update () {
		// The return skips the starttime refresh, so the first frame after a pause subtracts the
		// whole paused time from the countdowns.
		if( CPlayerData.Instance.ispause)
			return;
		if(state == 0){
			if(currenttime > 0){
				currenttime -= DateTime.Now.Ticks/10000 - starttime;
			}else{
				state = 1;
				_animation.Play("Attack01");
				_animationstate = _animation["Attack01"];
			}
		}else if( state == 1){
			if(!_animationstate.enabled){
				state = 0 ;
				_animation.Play("Idle");
				_animationstate = _animation["Idle"];
				currenttime = (long)(attackcycle * 1000);
			}
		}else if( state == 21){
			// Light route: after the forward fade, the clip replays in reverse and the body swaps
			// sides. Facing y at or above 90 moves to points[3] and faces 0, facing below 10 moves
			// to points[2] and faces 180, and angles between leave it in place.
			if(!_animationstate.enabled){
				state = 22;
				_animation["Fading"].normalizedTime = 1;
				_animation["Fading"].speed = -1;
				_animation.Play("Fading");
				_animationstate = _animation["Fading"];
				if(body.eulerAngles.y >= 90){
					body.position = points[3].position;
					body.eulerAngles = Vector3.zero;
				}else if( body.eulerAngles.y <10 ){
					body.position = points[2].position;
					body.eulerAngles = Vector3.up*180;
				}

			}
		}else if( state == 22){
			if(!_animationstate.enabled){
				state = 0;
				_animation.Play("Idle");
				_animationstate = _animation["Idle"];
				// A zero countdown makes state 0 start Attack01 on the next frame.
				currenttime = 0;

			}
		}else if( state == 31){
			// Heavy route: same reversal, but to points[1] (facing 0) or points[0] (facing 180).
			if(!_animationstate.enabled){
				state = 32;
				_animation["Fading"].normalizedTime = 1;
				_animation["Fading"].speed = -1;
				_animation.Play("Fading");
				_animationstate = _animation["Fading"];
				if(body.eulerAngles.y >= 90){
					body.position = points[1].position;
					body.eulerAngles = Vector3.zero;
				}else if( body.eulerAngles.y <10 ){
					body.position = points[0].position;
					body.eulerAngles = Vector3.up*180;
				}
			}
			
		}else if( state == 32){
			if(!_animationstate.enabled){
				state = 33;
				_animation.Play("Attack02");
				_animationstate = _animation["Attack02"];
				
			}
			
			
		}else if( state == 33){
			// After Attack02 it fades out, refills the target lists and resets the idle countdown.
			if(!_animationstate.enabled){
				state = 34;
				_animation["Fading"].normalizedTime = 0;
				_animation["Fading"].speed = 1;
				_animation.Play("Fading");
				_animationstate = _animation["Fading"];
				t1.Clear();
				t2.Clear();
				t3.Clear();
				for(int i = 0 ;i < targetpoint1.Count; i++){
					t1.Add(targetpoint1[i].position);
				}
				for(int i = 0 ;i < targetpoint2.Count; i++){
					t2.Add(targetpoint2[i].position);
				}
				for(int i = 0 ;i < targetpoint3.Count; i++){
					t3.Add(targetpoint3[i].position);
				}
				currenttime = (long)(attackcycle * 1000);
			}
			
		}else if( state == 34){
			if(!_animationstate.enabled){
				state = 35;
				_animation["Fading"].normalizedTime = 1;
				_animation["Fading"].speed = -1;
				_animation.Play("Fading");
				_animationstate = _animation["Fading"];
				// The rotation set in state 31 is kept, so a body sent to points[1] facing 0 lands
				// on points[3], and one sent to points[0] facing 180 lands on points[2].
				if(body.eulerAngles.y >= 90){
					body.position = points[2].position;
				}else if( body.eulerAngles.y <10 ){
					body.position = points[3].position;
				}
			}
		}else if( state == 35){
			if(!_animationstate.enabled){
				// Only state 0 counts down, so idle resumes with the full attackcycle time set in
				// state 33.
				state = 0;
				_animation.Play("Idle");
				_animationstate = _animation["Idle"];
			}
		}else if( state == 40){
			if(!_animationstate.enabled){
				// While the saved princess list contains this boss's princessidx, the popup is
				// shown and state stays 40, so the check repeats every frame; otherwise the camera
				// fades out.
				for( int i =0 ; i< CPlayerData.Instance.princess.Count; i++){
					if(CPlayerData.Instance.princess[i].Equals(dummy.GetComponent<CClearBossDirection>().princessidx)) {
						result = GameObject.Find("UICamera/PopUpUI/Result_T").gameObject;
						result.gameObject.SetActive(true);
						return;
					}
				}
				state = 41;
				Camera.main.GetComponent<Animation>().Play("FadeOut");
			}
		}else if( state == 41){
			Animation ani = Camera.main.GetComponent<Animation>();
			if(!ani["FadeOut"].enabled){
				// State 12 has no handler here, so the machine stops after pausing the game and
				// activating enddirection.
				state =12;
				CPlayerData.Instance.ispause = true;
				enddirection.SetActive(true);
			}
		}
		if(hitcurrenttime > 0){
			hitcurrenttime -= DateTime.Now.Ticks/10000 - starttime;
		}
		starttime = DateTime.Now.Ticks/10000;
	
	}
	public override void addBuff(int i){
		
	}
	
	public override void addDeBuff(int i){
		
	}
	
	public override void reset(){

	}
	public void pointshot(){
		// Missiles start at y 15, z 0; only x comes from the target lists.
		Vector3 pos = new Vector3( 0, 15, 0);
		// Above 70% health a wave has 4 missiles, above 40% it has 7, otherwise 10; each case
		// fires two waves.
		float percent = (float)hitpoint /(float) maxhitpoint ;
		if(percent > 0.7f){
			for(int j = 0; j < 2; j++){
				for(int i =0 ; i < 4; i++){
				GameObject bullet = GameObject.Instantiate(missle);
				// i 0 takes t1, i 2 takes t3, i 1 and 3 take t2. Picked entries are removed, so
				// one wave never repeats an x from a list. t1, t2 and t3 need at least 1, 2 and 1
				// entries, or indexing an empty list throws.
				if(i == 0 ){

					int no = UnityEngine.Random.Range(0,t1.Count);
					pos.x = t1[no].x;
					t1.Remove(t1[no]);
				}else if (i == 2){
					int no = UnityEngine.Random.Range(0,t3.Count);
					pos.x = t3[no].x;
					t3.Remove(t3[no]);
				}else{
					int no = UnityEngine.Random.Range(0,t2.Count);
					pos.x = t2[no].x;
					t2.Remove(t2[no]);
				}
				// currenttime grows by 500 per index and per wave: j 1, i 3 gives 2000.
				bullet.GetComponent<CTraceBullet>().currenttime = (i + j)*500;
					bullet.transform.position = pos;
				bullet.SetActive(true);
				}
				t1.Clear();
				t2.Clear();
				t3.Clear();
				for(int i = 0 ;i < targetpoint1.Count; i++){
					t1.Add(targetpoint1[i].position);
				}
				for(int i = 0 ;i < targetpoint2.Count; i++){
					t2.Add(targetpoint2[i].position);
				}
				for(int i = 0 ;i < targetpoint3.Count; i++){
					t3.Add(targetpoint3[i].position);
				}
			}
		}else if( percent > 0.4f){
			for(int j = 0; j < 2; j++){
			for(int i =0 ; i < 7; i++){
				GameObject bullet = GameObject.Instantiate(missle);
				// t1 serves i 0 and 6, t3 serves 1 and 4, and t2 serves 2, 3 and 5, so the lists
				// need 2, 3 and 2 entries.
				if(i == 0 || i == 6 ){

					int no = UnityEngine.Random.Range(0,t1.Count);
					pos.x = t1[no].x;
					t1.Remove(t1[no]);
				}else if (i == 1 || i == 4){
					int no = UnityEngine.Random.Range(0,t3.Count);
					pos.x = t3[no].x;
					t3.Remove(t3[no]);
				}else{
					int no = UnityEngine.Random.Range(0,t2.Count);
					pos.x = t2[no].x;
					t2.Remove(t2[no]);
				}
				bullet.GetComponent<CTraceBullet>().currenttime = (i + j )*500;
				bullet.transform.position = pos;
				bullet.SetActive(true);
			}
				t1.Clear();
				t2.Clear();
				t3.Clear();
				for(int i = 0 ;i < targetpoint1.Count; i++){
					t1.Add(targetpoint1[i].position);
				}
				for(int i = 0 ;i < targetpoint2.Count; i++){
					t2.Add(targetpoint2[i].position);
				}
				for(int i = 0 ;i < targetpoint3.Count; i++){
					t3.Add(targetpoint3[i].position);
				}
			}
		}else {
			for(int j = 0; j < 2; j++){
			for(int i =0 ; i < 10; i++){
				GameObject bullet = GameObject.Instantiate(missle);
				// t1 serves 0, 2 and 6, t3 serves 1, 3 and 8, and t2 the other four, needing 3, 4
				// and 3 entries.
				if(i == 0 || i == 2 || i == 6 ){
					
					int no = UnityEngine.Random.Range(0,t1.Count);
					pos.x = t1[no].x;
					t1.Remove(t1[no]);
				}else if (i == 1 || i == 3 || i == 8){
					int no = UnityEngine.Random.Range(0,t3.Count);
					pos.x = t3[no].x;
					t3.Remove(t3[no]);
				}else{
					int no = UnityEngine.Random.Range(0,t2.Count);
					pos.x = t2[no].x;
					t2.Remove(t2[no]);
				}
				bullet.GetComponent<CTraceBullet>().currenttime =  (i + j)*500;
				bullet.transform.position = pos;
				bullet.SetActive(true);
			}
				t1.Clear();
				t2.Clear();
				t3.Clear();
				for(int i = 0 ;i < targetpoint1.Count; i++){
					t1.Add(targetpoint1[i].position);
				}
				for(int i = 0 ;i < targetpoint2.Count; i++){
					t2.Add(targetpoint2[i].position);
				}
				for(int i = 0 ;i < targetpoint3.Count; i++){
					t3.Add(targetpoint3[i].position);
				}
			}
		}
	}
	public void  shot(){
		GameObject ata = GameObject.Instantiate(attack);
		ata.transform.position = attackpoint.position;
		// eulerAngles.y lies in [0, 360), so this matches exactly 0: face 0 with direction.x -1.
		// Above 90 it turns 180 with direction.x 1; angles in (0, 90] keep the prefab's settings.
		if( body.transform.eulerAngles.y <= 0){
			ata.transform.eulerAngles = Vector3.zero;
			CArrowComponent arrow = ata.GetComponent<CArrowComponent>();
			arrow.direction.x = -1;
		}
		if( body.transform.eulerAngles.y > 90){
			ata.transform.eulerAngles = Vector3.up*180;
			CArrowComponent arrow = ata.GetComponent<CArrowComponent>();
			arrow.direction.x = 1;
		}
		ata.SetActive(true);
	}
	public override void hit(int a, float x , float s , float r){
		// Ignored in states above 20 (fade, teleport, Attack02 and death) and within 200 ms of the
		// last accepted hit.
		if( state > 20)
			return ;
		if(hitcurrenttime > 0)
			return ;
		hitcurrenttime  = 200;
		hitpoint -= a ;
		GameObject dam = GameObject.Instantiate(font);
		dam.transform.position = body.position + Vector3.up*1.6f;
		// One child per decimal digit, up to five: 352 enables "1"/"2", "10"/"5" and "100"/"3".
		for(int i = 1 ;i < 100000; i*= 10){
			if(a/i > 0){
				int digit = a/i%10;
				dam.transform.FindChild(i.ToString()).FindChild(digit.ToString()).gameObject.SetActive(true);
			}
		}
		// hpbar must already be assigned; 600 of 1000 fills 0.6.
		hpbar.fillAmount = (float)hitpoint / (float)maxhitpoint ;
		GameObject eff = GameObject.Instantiate(effect);
		eff.transform.position = body.position;
		eff.SetActive(true);
		adddamage += a;
		hitcount++;

		// On each second hit, damage gathered since the last heavy fade that reaches 15% of
		// maxhitpoint (150 for 1000) takes route 31 and clears adddamage. Otherwise route 21 runs
		// and damage keeps accumulating.
		if( hitcount > 1){
			if(adddamage >=(int)(maxhitpoint * 0.15f)){
				adddamage = 0;
				state = 31;
				_animation["Fading"].normalizedTime = 0;
				_animation["Fading"].speed = 1;
				_animation.Play("Fading");
				_animationstate = _animation["Fading"];

				wait = 1000;
			}else{
				state = 21;
				_animation["Fading"].normalizedTime = 0;
				_animation["Fading"].speed = 1;
				_animation.Play("Fading");
				_animationstate = _animation["Fading"];
				wait = 1000;
			}
			hitcount = 0;
		}
		// Checked after the fade choice, so death overrides it with state 40.
		if( hitpoint <= 0){
			setDead();
		}
	}
	public void setDead(){
		// Clamps hitpoint so getHitPoint and the bar read empty.
		hitpoint = 0 ;
		state = 40;
		hpbar.fillAmount = 0;
		_animation.Play("Dead");
		_animationstate = _animation["Dead"];
		CPlayerData.Instance.finishlaptime =  CPlayerData.Instance.laptime;
	}
	public override int getHitPoint(){
		return hitpoint ;
	}
	
	
	void OnCollisionEnter(Collision coll) {
		
	}
	void OnTriggerExit(Collider collider){
	}
	void OnTriggerStay(Collider collider){
		if( CPlayerData.Instance.ispause)
			return ;
		if(collider.tag.Equals("PlayerTrigger")) {
		}
	}
}
