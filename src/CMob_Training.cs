/*
 * Runs one training-scene mob: idle, attack in reaction to the player, take hits and die. An
 * integer state drives Update: 0 idle, 1 attack clip playing, 2 wait between attacks, 4 to 6
 * bubble shot, 10 return to idle, 20 dying. Timers count down milliseconds from System.DateTime
 * ticks, and starttime is refreshed at the end of every Update. When the death clip ends, the
 * mob's object name picks a smith tier that upgrades the player's default weapon. Then the mob
 * deactivates itself.
 */
using UnityEngine;
using System;

public class CMob_Training : InterfaceNonePlayer {
	
	
	public enum WeaponeType{
		Mele, Range, Bubble
	}
	public WeaponeType Type = WeaponeType.Mele;
	
	public GameObject effect;
	
	
	public int igold;
	
	/// <summary>
	/// Current health. It starts at maxhitpoint and is lowered only by hit.
	/// </summary>
	private int hitpoint;
	
	private Animation _animation;
	private AnimationState _animationstate;
	
	/// <summary>
	/// Remaining wait in milliseconds for states 2 and 5.
	/// </summary>
	private long currenttime;
	/// <summary>
	/// Time of the previous frame in milliseconds (Ticks / 10000), used to take one frame's elapsed
	/// time off currenttime.
	/// </summary>
	private long starttime;
	
	private CPlayer_Training player;
	
	public GameObject coll;
	
	public Vector3 dir;
	
	public Transform bullet;
	public Transform startingpoint;
	
	
	void Start(){
		hitpoint = maxhitpoint;
		state = 0;
		_animation = transform.FindChild("Body").GetComponent<Animation> ();
		
		_animation.Play("Idle");
		_animationstate = _animation["Idle"];

		// Marks the player as being in training while this mob exists. The Home button clears the
		// flag.
		CPlayerData.Instance.istrainning = true;


		starttime = System.DateTime.Now.Ticks / 10000;
	}
	
	
	
	/// <summary>
	/// Unlike the button, this lookup assumes "Player" already exists.
	/// </summary>
	void Update () {
		
		if(player == null){
			player = GameObject.Find("Player").GetComponent<CPlayer_Training>();
		}
		
		// After the Dead clip finishes, each userweapons entry whose itemindex matches the default
		// weapon gets one strength level, if the tier's cap allows it. Caps: BlackSmith needs
		// strength <= 3, SiverSmith <= 4 and GoldSmith <= 5, each also below maxstrength. Artisan
		// needs only strength below maxstrength. TubalCain allows up to maxstrength + 2.
		if(state == 20 && _animationstate.enabled == false){
			if(transform.name.Equals("BlackSmith")){
				for(int i=0; i<CPrefabManager.Instance.userweapons.Count; i++){
					
					if(CPrefabManager.Instance.userweapons[i].itemindex.Equals(CPrefabManager.Instance.default_weapone.name) && CPrefabManager.Instance.userweapons[i].strength <= 3 && CPrefabManager.Instance.userweapons[i].strength < CPrefabManager.Instance.userweapons[i].maxstrength){
						Camera.main.transform.FindChild("Canvas/StrengthTost").gameObject.SetActive(true);
						
						// The toast text is a template: "[s]" becomes the current strength and
						// "[ns]" the next one. Example: strength 2 shows 2 and 3.
						string st = Camera.main.transform.FindChild("Canvas/StrengthTost/Text").GetComponent<UnityEngine.UI.Text>().text.Replace("[s]", CPrefabManager.Instance.userweapons[i].strength.ToString());
						string str = st.Replace("[ns]", (CPrefabManager.Instance.userweapons[i].strength+1).ToString());
						Camera.main.transform.FindChild("Canvas/StrengthTost/Text").GetComponent<UnityEngine.UI.Text>().text = str;
						
						// The attack bonus is computed from the strength before the increment,
						// stored in addatkA and added to the weapon's atk.
						CPlayerData.Instance.addatkA = CGameSystemManager.Instance.getGreatTrainningStrength(CGameSystemManager.Instance.getWeaponAttack(CPrefabManager.Instance.default_weapone.name), CPrefabManager.Instance.userweapons[i].strength);
						
						CPrefabManager.Instance.userweapons[i].strength++;
						CPrefabManager.Instance.userweapons[i].atk += CPlayerData.Instance.addatkA;
						
					}
					
				}
			}
			
			else if(transform.name.Equals("SiverSmith")){
				for(int i=0; i<CPrefabManager.Instance.userweapons.Count; i++){
					
					if(CPrefabManager.Instance.userweapons[i].itemindex.Equals(CPrefabManager.Instance.default_weapone.name) && CPrefabManager.Instance.userweapons[i].strength <= 4 && CPrefabManager.Instance.userweapons[i].strength < CPrefabManager.Instance.userweapons[i].maxstrength){
						Camera.main.transform.FindChild("Canvas/StrengthTost").gameObject.SetActive(true);
						
						string st = Camera.main.transform.FindChild("Canvas/StrengthTost/Text").GetComponent<UnityEngine.UI.Text>().text.Replace("[s]", CPrefabManager.Instance.userweapons[i].strength.ToString());
						string str = st.Replace("[ns]", (CPrefabManager.Instance.userweapons[i].strength+1).ToString());
						Camera.main.transform.FindChild("Canvas/StrengthTost/Text").GetComponent<UnityEngine.UI.Text>().text = str;
						
						CPlayerData.Instance.addatkA = CGameSystemManager.Instance.getGreatTrainningStrength(CGameSystemManager.Instance.getWeaponAttack(CPrefabManager.Instance.default_weapone.name), CPrefabManager.Instance.userweapons[i].strength);
						
						CPrefabManager.Instance.userweapons[i].strength++;
						CPrefabManager.Instance.userweapons[i].atk += CPlayerData.Instance.addatkA;
						
					}
					
				}
			}
			
			else if(transform.name.Equals("GoldSmith")){
				for(int i=0; i<CPrefabManager.Instance.userweapons.Count; i++){
					
					if(CPrefabManager.Instance.userweapons[i].itemindex.Equals(CPrefabManager.Instance.default_weapone.name) && CPrefabManager.Instance.userweapons[i].strength <= 5 && CPrefabManager.Instance.userweapons[i].strength < CPrefabManager.Instance.userweapons[i].maxstrength){
						Camera.main.transform.FindChild("Canvas/StrengthTost").gameObject.SetActive(true);
						
						string st = Camera.main.transform.FindChild("Canvas/StrengthTost/Text").GetComponent<UnityEngine.UI.Text>().text.Replace("[s]", CPrefabManager.Instance.userweapons[i].strength.ToString());
						string str = st.Replace("[ns]", (CPrefabManager.Instance.userweapons[i].strength+1).ToString());
						Camera.main.transform.FindChild("Canvas/StrengthTost/Text").GetComponent<UnityEngine.UI.Text>().text = str;
						
						CPlayerData.Instance.addatkA = CGameSystemManager.Instance.getGreatTrainningStrength(CGameSystemManager.Instance.getWeaponAttack(CPrefabManager.Instance.default_weapone.name), CPrefabManager.Instance.userweapons[i].strength);
						
						CPrefabManager.Instance.userweapons[i].strength++;
						CPrefabManager.Instance.userweapons[i].atk += CPlayerData.Instance.addatkA;
						
					}
					
				}
			}
			
			else if(transform.name.Equals("Artisan")){
				for(int i=0; i<CPrefabManager.Instance.userweapons.Count; i++){
					
					if(CPrefabManager.Instance.userweapons[i].itemindex.Equals(CPrefabManager.Instance.default_weapone.name) && CPrefabManager.Instance.userweapons[i].strength < CPrefabManager.Instance.userweapons[i].maxstrength){
						Camera.main.transform.FindChild("Canvas/StrengthTost").gameObject.SetActive(true);
						
						string st = Camera.main.transform.FindChild("Canvas/StrengthTost/Text").GetComponent<UnityEngine.UI.Text>().text.Replace("[s]", CPrefabManager.Instance.userweapons[i].strength.ToString());
						string str = st.Replace("[ns]", (CPrefabManager.Instance.userweapons[i].strength+1).ToString());
						Camera.main.transform.FindChild("Canvas/StrengthTost/Text").GetComponent<UnityEngine.UI.Text>().text = str;
						
						CPlayerData.Instance.addatkA = CGameSystemManager.Instance.getGreatTrainningStrength(CGameSystemManager.Instance.getWeaponAttack(CPrefabManager.Instance.default_weapone.name), CPrefabManager.Instance.userweapons[i].strength);
						
						CPrefabManager.Instance.userweapons[i].strength++;
						CPrefabManager.Instance.userweapons[i].atk += CPlayerData.Instance.addatkA;
						
					}
					
				}
			}
			
			else if(transform.name.Equals("TubalCain")){
				for(int i=0; i<CPrefabManager.Instance.userweapons.Count; i++){
					
					if(CPrefabManager.Instance.userweapons[i].itemindex.Equals(CPrefabManager.Instance.default_weapone.name) && CPrefabManager.Instance.userweapons[i].strength <= CPrefabManager.Instance.userweapons[i].maxstrength + 2){
						Camera.main.transform.FindChild("Canvas/StrengthTost").gameObject.SetActive(true);
						
						string st = Camera.main.transform.FindChild("Canvas/StrengthTost/Text").GetComponent<UnityEngine.UI.Text>().text.Replace("[s]", CPrefabManager.Instance.userweapons[i].strength.ToString());
						string str = st.Replace("[ns]", (CPrefabManager.Instance.userweapons[i].strength+1).ToString());
						Camera.main.transform.FindChild("Canvas/StrengthTost/Text").GetComponent<UnityEngine.UI.Text>().text = str;
						
						CPlayerData.Instance.addatkA = CGameSystemManager.Instance.getGreatTrainningStrength(CGameSystemManager.Instance.getWeaponAttack(CPrefabManager.Instance.default_weapone.name), CPrefabManager.Instance.userweapons[i].strength);
						
						CPrefabManager.Instance.userweapons[i].strength++;
						CPrefabManager.Instance.userweapons[i].atk += CPlayerData.Instance.addatkA;
						
					}
					
				}
			}
			gameObject.SetActive(false);
		}
		
		// While paused, timers are frozen by moving starttime to now, so the pause length is not
		// later subtracted from currenttime. A living mob whose player has died goes back to idle.
		if(CPlayerData.Instance.ispause){
			if(!player.isAllive() && hitpoint > 0){
				state = 0;
				_animation.Play("Idle");
				_animationstate = _animation["Idle"];
			}
			starttime = System.DateTime.Now.Ticks/10000;
			return;
		}
		
		if(state == 1){
			if(_animationstate.enabled == false){
				state = 2;
				_animation.Play("Idle");
				_animationstate = _animation["Idle"];
				// movespeed is used here as the pause between attacks in seconds. Example: 1.5
				// gives a 1500 ms wait.
				currenttime = (long)(movespeed*1000);
			}
		}else if(state == 2){
			if(currenttime > 0){
				// Takes off the milliseconds since the last frame. Example: 16 ms frames end a
				// 1500 ms wait after about 94 frames.
				currenttime -= (System.DateTime.Now.Ticks/10000 - starttime);
			}else{
				state = 1;
				_animation.Play("Attack");
				_animationstate = _animation["Attack"];
				
				if(transform.FindChild("Body").FindChild("NewEffect") != null){
					transform.FindChild("Body").FindChild("NewEffect").gameObject.SetActive(true);
				}
				
				// A new attack is started and then cancelled back to idle if the player is no
				// longer alive.
				if(!player.isAllive()){
					state = 0;
					_animation.Play("Idle");
					_animationstate = _animation["Idle"];
				}
			}
			
		}else if(state == 10){
			if(_animationstate.enabled == false){
				state = 0;
				_animation.Play("Idle");
				_animationstate = _animation["Idle"];
			}
		}else if(state == 4){
			// Bubble firing takes the first inactive pooled bullet and sends it from the Coll
			// point toward the player. Only the x part of the normalized direction is kept. If no
			// bullet is free, the state stays 4 and tries again next frame.
			for(int i=0; i<bullet.childCount; i++){
				if(!bullet.GetChild(i).gameObject.activeInHierarchy){
					Vector3 dir = player.transform.position - transform.FindChild("Body").FindChild("Coll").position;
					dir.Normalize();
					dir.z = 0;
					dir.y = 0;
					
					bullet.GetChild(i).GetComponent<InterfaceNonePlayer>().direction = dir;
					bullet.GetChild(i).position = transform.FindChild("Body").FindChild("Coll").position;
					
					bullet.GetChild(i).gameObject.SetActive(true);
					
					state = 5;
					// Holds the frozen attack pose for 2000 ms before state 6 resumes the clip at
					// normal speed.
					currenttime = 2000;
					break;
				}
			}
		}else if(state == 5){
			if(currenttime > 0){
				currenttime -= (System.DateTime.Now.Ticks/10000 - starttime);
			}else{
				state = 6;
				_animationstate.speed = 1;
			}
		}else if(state == 6){
			if(_animationstate.enabled == false){
				state = 0;
				_animation.Play("Idle");
				_animationstate = _animation["Idle"];
			}
		}
		
		starttime = System.DateTime.Now.Ticks/10000;
		
	}
	
	public override void addBuff(int i){
		
	}
	
	public override void addDeBuff(int i){
		
	}
	
	public override void reset(){
		
	}
	
	/// <summary>
	/// A Range mob fires the first inactive arrow in the pool from startingpoint in the horizontal
	/// direction dir.x. A Bubble mob freezes its animation and hands firing to state 4 in Update.
	/// </summary>
	public void shot(){
		if(Type == WeaponeType.Range){
			for(int i=0; i<bullet.childCount; i++){
				if(!bullet.GetChild(i).gameObject.activeInHierarchy){
					bullet.GetChild(i).position = startingpoint.position;
					bullet.GetChild(i).FindChild("Image").GetComponent<CArrowComponent>().direction.x = dir.x;
					
					// An arrow with no positive speed gets 4 times gamespeed. Otherwise its
					// existing speed is multiplied by gamespeed.
					if(bullet.GetChild(i).FindChild("Image").GetComponent<CArrowComponent>().movespeed <= 0){
						bullet.GetChild(i).FindChild("Image").GetComponent<CArrowComponent>().movespeed = 4f * CGameSystemManager.Instance.gamespeed;
					}else{
						bullet.GetChild(i).FindChild("Image").GetComponent<CArrowComponent>().movespeed *= CGameSystemManager.Instance.gamespeed;
					}
					
					bullet.GetChild(i).FindChild("Image").GetComponent<CArrowComponent>().atk = atk;
					
					bullet.GetChild(i).gameObject.SetActive(true);
					// Arrows facing +x are turned 180 degrees about y. A zero dir.x leaves the
					// rotation unchanged.
					if(dir.x > 0){
						bullet.GetChild(i).eulerAngles = Vector3.up * 180f;
					}
					if(dir.x < 0){
						bullet.GetChild(i).eulerAngles = Vector3.zero;
					}
					break;
				}
			}
		}else if(Type == WeaponeType.Bubble){
			_animationstate.speed = 0;
			state = 4;
			currenttime = 0;
		}
	}
	
	/// <summary>
	/// Hits are ignored in states 10 and above, so a dying mob takes no more damage. Only a, the
	/// damage, is used.
	/// </summary>
	public override void hit(int a, float x, float s, float r){
		
		if(state >= 10){
			return;
		}
		
		hitpoint -= a;
		
		GameObject _font = Instantiate(font);
		
		_font.transform.position = transform.FindChild("Body").position + Vector3.up * 1.6f;
		
		// Shows the damage as digits under child objects named 1, 10, 100, 1000 and 10000, for up
		// to five digits. Example: a = 305 lights 5 under "1", 0 under "10" and 3 under "100".
		// Zero damage shows no digit.
		for(int i=1; i<100000; i*= 10){
			if(a/i > 0){
				int digit = (a / i) % 10;
				_font.transform.FindChild(i.ToString()).FindChild(digit.ToString()).gameObject.SetActive(true);
			}
		}
		
		// Death drops gold, with each coin child given the full igold amount, at the mob's x and
		// 1.5 above the player. It also disables the mob's collider object and calls player.goOn.
		if(hitpoint <= 0){
			state = 20;
			_animation.Play("Dead");
			_animationstate = _animation["Dead"];
			
			if(transform.FindChild("Body").FindChild("NewEffect") != null){
				transform.FindChild("Body").FindChild("NewEffect").gameObject.SetActive(false);
			}
			
			GameObject _gold = Instantiate(gold);
			for(int i=0; i<_gold.transform.childCount; i++){
				_gold.transform.GetChild(i).GetComponent<CTrainingGoldController>().totalgold = igold;
			}
			_gold.transform.position = new Vector3(transform.position.x, player.transform.position.y + 1.5f, 0);
			_gold.SetActive(true);
			
			coll.SetActive(false);
			
			player.goOn();
		}
		
		GameObject instance = Instantiate(effect);
		instance.transform.position = transform.FindChild("Body").position;
		instance.SetActive(true);
		
		// The health bar shows the remaining fraction and can go below zero on overkill.
		hpbar.fillAmount = ((float)hitpoint/(float)maxhitpoint);
		
	}
	
	public override int getHitPoint(){
		return hitpoint;
	}
	
	/// <summary>
	/// A mob starts an attack only from idle, while a PlayerTrigger collider overlaps it and the
	/// game is unpaused.
	/// </summary>
	void OnTriggerStay(Collider collider){
		if(CPlayerData.Instance.ispause){
			return;
		}
		if(collider.tag.Equals("PlayerTrigger") && state == 0){
			state = 1;
			_animation.Play("Attack");
			_animationstate = _animation["Attack"];
			if(transform.FindChild("Body").FindChild("NewEffect") != null){
				transform.FindChild("Body").FindChild("NewEffect").gameObject.SetActive(true);
			}
		}
	}
	
}
