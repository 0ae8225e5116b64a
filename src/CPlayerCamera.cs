/*
 * Moves the camera after each frame to follow the object named Player, keeping a vertical offset
 * and easing toward the target with MoveTowards. Axes can be frozen or pinned to a fixed value
 * through the setFix methods. Two shake effects run on top of the follow: queued horizontal
 * CameraShake entries, consumed one at a time, and a single vertical sine shake. It also times a
 * gold popup animation and shows the digit objects that match the gold added. Timers count
 * milliseconds taken from DateTime ticks.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class CPlayerCamera : MonoBehaviour {
	
	private Transform player;
	public bool isInit = false;
	public float pos_y;
	/// <summary>
	/// Set in Awake to the newest instance, and cleared on destroy only if it still points to this
	/// one.
	/// </summary>
	public static CPlayerCamera ins {get; private set;}
	private bool isFirstTime = true;
	private bool isfixedcamera = false;
	private bool isfixedcameray = false;
	
	// Fix X & Y
	private bool isFixX = false;
	private bool isFixY = false;
	private float fixCamX;
	private float fixCamY;

    private List<CameraShake> camerashke = new List<CameraShake>();
	/// <summary>
	/// Millisecond timestamp of the previous LateUpdate; each timer subtracts the time elapsed
	/// since then.
	/// </summary>
	private long starttimer;
	private long shaketime = 1000L;
	private Animation _animation;
	private AnimationState _animationstate;
	
	private long toggletime;
	private int togglestate = 0;
	public RectTransform toggle;

	private int camerashakestate = 0;
	private Vector3 _localpos;
	private float angle;

	public float fallowSpeed = 30f;
	public bool fixY = false;
	public bool fixX = false;
	public float prev_y = 0f;
	#region Monobehaviour
	void Awake(){
		ins = this;
	}
	void OnDestroy(){
		if(ins == this){
			ins = null;
		}
	}
	private void Start(){
		_animation = toggle.parent.GetComponent<Animation>();
		starttimer = DateTime.Now.Ticks / 10000L;
		angle = 0f;
	}
	#endregion
	
	
	// Update is called once per frame
	void LateUpdate () {
		
		// While paused the camera does not move; if the player has no hit points left, all queued
		// shakes are dropped too.
		if(CPlayerData.Instance.ispause){
			if(CPlayerData.Instance.playerHitPoint <= 0)
				camerashke.Clear();
			return;
		}

		if(!isInit){
			init();
			// Stays uninitialized until an object named Player exists, and retries every frame
			// until then.
			if(!isInit) return;
		}
		
		
		Vector3 position = transform.position;


		if(!fixY){
		if(isFixY){
			position.y = fixCamY+pos_y;
		} else {
			position.y = player.position.y+pos_y;
		}
		}
		
		if(!fixX){
		if(isFixX){
			position.x = fixCamX;
		} else {
			position.x = player.position.x;
		}
		}

		if(isFirstTime){
			transform.position = position;
		} else {
			// MoveTowards caps each step at deltaTime times fallowSpeed, e.g. 30 units/s at 60 fps
			// moves at most 0.5 units a frame; the first frame snaps straight to the target
			// instead.
			transform.position = Vector3.MoveTowards(transform.position, position, Time.deltaTime * fallowSpeed);
		}

		if(isFirstTime){
			isFirstTime = false;
			return;
		}
        
        
        if(camerashke.Count > 0){
            if(camerashke[0].currenttime > 0){
                camerashke[0].currenttime -= (DateTime.Now.Ticks / 10000L) - starttimer;
                // A new entry spends its first frame setting direction to 1; later frames offset x
                // by length and flip the sign, so the camera jitters left and right on top of the
                // follow position until currenttime runs out.
                if(camerashke[0].direction == 0){
                    camerashke[0].direction = 1;
                }
                else{
                    transform.position = new Vector3(transform.position.x+camerashke[0].direction*camerashke[0].length, transform.position.y, transform.position.z);
                    camerashke[0].direction*=-1;
                }
            }
            else{
                camerashke.Remove(camerashke[0]);
            }
        }
        

		// Vertical shake oscillates 0.1 units around the position saved in shake() for 500 ms,
		// then snaps back to that position.
		if(camerashakestate == 1){
			if(shaketime > 0L){
				angle += Time.fixedDeltaTime * 360f;
				float wave = Mathf.Sin (angle) * 0.1f;
				shaketime -= (DateTime.Now.Ticks / 10000L) - starttimer;
				transform.position = _localpos + Vector3.up * wave;
			} else {
				camerashakestate = 0;
				shaketime = 0L;
				transform.position = _localpos;
				angle = 0f;
			}
		}

		if(togglestate == 1){
			if(toggletime > 0L){
				toggletime -= (DateTime.Now.Ticks / 10000L) - starttimer;
			} else {
				_animation.CrossFade("Toggle_Off");
				_animationstate = _animation["Toggle_Off"];
				togglestate = 0;
				angle = 0f;
			}
		}
		starttimer = DateTime.Now.Ticks / 10000L;
	}
	
	private void init(){
		if(GameObject.Find("Player") == null){ 
			return; 
		} 
		player = GameObject.Find("Player").transform;
		
		isInit = true;
		
		// A non-positive offset is taken from the scene instead, e.g. camera y 5 and player y 2
		// give pos_y 3.
		if(pos_y <= 0){
			pos_y = transform.position.y - player.position.y;
		}

		prev_y = player.position.y+pos_y;
	}

	//used for boss
	public void shake(){	
		camerashakestate = 1;
		shaketime = 500L;
		_localpos = transform.position;
	}

	public void callToggleAnimation(){

		if(toggletime <= 0){
			_animation.CrossFade("Toggle_On");
			_animationstate = _animation["Toggle_On"];
			togglestate = 1;
		}
		// Turns on the digit objects named 1, 10, 100, 1000 and 10000 when addgold has that many
		// places, e.g. 350 turns on 1, 10 and 100.
		for(int i = 1; i < 10001; i*=10){
			if(CPlayerData.Instance.addgold/i > 0){
				toggle.parent.FindChild("Fonts").FindChild(i.ToString()).gameObject.SetActive(true);
			}
		}

		// Each call restarts the 8 second countdown, after which LateUpdate plays Toggle_Off.
		toggletime = 8000L;
	}

	public void callSetGold(){
		Transform active_toggle_gold = toggle.transform.parent.FindChild("Fonts");
		for(int i = 0; i < active_toggle_gold.childCount; i++){
			active_toggle_gold.GetChild(i).GetComponent<CCountingAnimation>().countingani();
		}
	}

	#region Character Camera Relate
	// By state fix X and Y regardles of the player moving
	public void setFix(bool b){
		fixX = fixY = b;
	}
	public void setFixY(bool b){
		isFixY = b;
		// Subtracts pos_y because LateUpdate adds it back, so the camera stays where it is.
		fixCamY = transform.position.y - pos_y;
	}
	public void setFixX(bool b){
		isFixX = b;
		fixCamX = transform.position.x;
	}
	// used in transition
	public void setFix(bool b, float x, float y){
		fixX = fixY = b;
		// Moves the camera at once, with no easing.
		transform.position = new Vector3(x,y,transform.position.z);
	}
	public void setFixX(bool b, float x){
		isFixX = b;
		fixCamX = x;
	}
	public void setFixY(bool b, float y){
		isFixY = b;
		fixCamY = y;
	}
	public void addCameraShake(float t, float l){
		camerashke.Add(new CameraShake(t, l));
	}
	#endregion
}

public class CameraShake{
    private float time;
    public float length;
    public int direction;
    public long currenttime;
    public CameraShake(float t, float l){
        time = t;
        length = l;
        // Converts seconds to milliseconds, e.g. 0.5 gives 500.
        currenttime = (long)(t * 1000f);
    }
}
