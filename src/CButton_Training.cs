/*
 * Turns screen presses into actions for one on-screen button in the training scene: Jump, Home or
 * Skill, chosen by the string in button. Update raycasts from the root canvas camera, with mouse
 * input in the Windows editor and touches on Android. A press on the button raises its alpha from
 * 0.5 to 1, and releasing over it runs the action. FixedUpdate counts down the Skill cooldown and
 * drains the CoolTime image, so Update must set cooltime and fixcooltime together. The player
 * reference is found lazily by name.
 */
using UnityEngine;

public class CButton_Training : CButtons {

	private UnityEngine.UI.Image _button;
	private Color _color;
	private CPlayer_Training player;
	private long currenttime;
	private long currenttime2;
	private bool touched;

	public string button = string.Empty;
	
	private float cooltime;
	private float fixcooltime;
	
	/// <summary>
	/// Finger that pressed this button on Android, or -1. Only that finger can clear the highlight
	/// or trigger the action, so other fingers moving elsewhere leave it alone.
	/// </summary>
	private int touchid = -1;
	
	void Start(){
		_button = GetComponent<UnityEngine.UI.Image> ();
		_color = new Color (1f, 1f, 1f, 0.5f);
		
		// uiCamera, ray and hit are not declared in this class. They are used by every raycast in
		// Update.
		uiCamera = transform.root.GetComponent<Camera>();
	}
	
	void Update(){
		
		// Until a "Player" object exists, Update does nothing at all, including input handling.
		if(player == null){
			if(GameObject.Find("Player") == null){
				return;
			}
			player = GameObject.Find("Player").GetComponent<CPlayer_Training>();
		}
		
		if(Application.platform == RuntimePlatform.WindowsEditor){
			if(Input.GetMouseButtonDown(0)){
				ray = uiCamera.ScreenPointToRay(Input.mousePosition);

				if(Physics.Raycast(ray, out hit)){
					if(hit.transform.gameObject != this.gameObject){
						_color.a = 0.5f;
						touched = false;
						_button.color = _color;
					}else{
						_color.a = 1f;
						touched = true;
						_button.color = _color;
					}
				}else{
					_color.a = 0.5f;
					touched = false;
					_button.color = _color;
				}
			}
			
			// Any release over a collider clears the highlight, but only a release over this
			// button runs its action.
			if(Input.GetMouseButtonUp(0)){
				ray = uiCamera.ScreenPointToRay(Input.mousePosition);
				
				if(Physics.Raycast(ray, out hit)){
					_color.a = 0.5f;
					touched = false;
					_button.color = _color;
					
					if(hit.transform.gameObject == this.gameObject){
						if(button.Equals("Jump")){
							player.jump();
						}else if(button.Equals("Home")){
							// Pending addgold is added to gold and zeroed before the save, so the
							// written data holds the merged total.
							CPlayerData.Instance.gold += CPlayerData.Instance.addgold;
							CPlayerData.Instance.addgold = 0;
							CGameSystemManager.Instance.writePlayerData();
							CPlayerData.Instance.istrainning = false;
							Application.LoadLevel(0);
						}else if(button.Equals("Skill")){
							// A Skill press during cooldown is ignored. The cooldown length is
							// read from the first skill bullet of the player's weapon and also
							// kept in fixcooltime as the full span.
							if(cooltime <= 0){
								player.SkillAttack();
								
								cooltime = player.wapone.skillbullet[0].GetComponent<CPlayerSkillBullet>().cooltime;
								fixcooltime = cooltime;
								
								transform.FindChild("CoolTime").GetComponent<UnityEngine.UI.Image>().fillAmount = 1f;
							}
						}
					}
				}
			}
		}
		
		if(Application.platform == RuntimePlatform.Android){
			
			Touch[] myTouches = Input.touches;
			
			for(int i=0; i<Input.touchCount; i++){
				
				TouchPhase phase = myTouches[i].phase;
				
				switch(phase){
					
				// Moved has no body, so it falls through to Stationary and both phases share the
				// hover logic below.
				case TouchPhase.Moved:
					
				case TouchPhase.Stationary:
					ray = uiCamera.ScreenPointToRay(myTouches[i].position);
					
					if(Physics.Raycast(ray, out hit)){
						
						if(touched){
							if(hit.transform.gameObject != this.gameObject && myTouches[i].fingerId == touchid){
								_color.a = 0.5f;
								touched = false;
								_button.color = _color;
								
								touchid = -1;
							}
						}else{
							if(hit.transform.gameObject == this.gameObject){
								_color.a = 1f;
								touched = true;
								_button.color = _color;
								
								touchid = myTouches[i].fingerId;
							}
						}
						
					}else{
						if(myTouches[i].fingerId == touchid){
							_color.a = 0.5f;
							touched = false;
							_button.color = _color;
							
							touchid = -1;
						}
					}
					
					break;
					
				case TouchPhase.Ended:
					if(touched){
						ray = uiCamera.ScreenPointToRay(myTouches[i].position);
						
						if(Physics.Raycast(ray, out hit)){
							if(myTouches[i].fingerId == touchid){
								_color.a = 0.5f;
								touched = false;
								_button.color = _color;
								
								touchid = -1;
								
								// On Android the button acts on release, as in the editor.
								if(button.Equals("Jump")){
									player.jump();
								}else if(button.Equals("Home")){
									CPlayerData.Instance.gold += CPlayerData.Instance.addgold;
									CPlayerData.Instance.addgold = 0;
									CGameSystemManager.Instance.writePlayerData();
									CPlayerData.Instance.istrainning = false;
									Application.LoadLevel(0);
								}else if(button.Equals("Skill")){
									if(cooltime <= 0){
										player.SkillAttack();
										cooltime = player.wapone.skillbullet[0].GetComponent<CPlayerSkillBullet>().cooltime;
										fixcooltime = cooltime;
										transform.FindChild("CoolTime").GetComponent<UnityEngine.UI.Image>().fillAmount = 1f;
									}
								}
								
							}
						}
					}
					break;
				}
			}
			
		}
		
	}
	
	
	/// <summary>
	/// Cooldown only runs while unpaused. Example: a 3 s cooltime leaves fillAmount at 1.5/3 = 0.5
	/// after 1.5 s of fixed steps, then clamps to 0.
	/// </summary>
	void FixedUpdate(){
		if(CPlayerData.Instance.ispause){
			return;
		}
		if(button.Equals("Skill")){
			if(cooltime > 0){
				cooltime -= Time.fixedDeltaTime;
				
				transform.FindChild("CoolTime").GetComponent<UnityEngine.UI.Image>().fillAmount = cooltime/fixcooltime;
				
			}else{
				cooltime = 0;
				transform.FindChild("CoolTime").GetComponent<UnityEngine.UI.Image>().fillAmount = 0;
				
			}
		}
	}
	
	
	/// <summary>
	/// Does the same work as the Home branch in Update, so it can be called directly from
	/// elsewhere.
	/// </summary>
	public void buttonHome(){
		print (CPlayerData.Instance.addgold);
		CPlayerData.Instance.gold += CPlayerData.Instance.addgold;
		CPlayerData.Instance.addgold = 0;
		CGameSystemManager.Instance.writePlayerData();
		CPlayerData.Instance.istrainning = false;
		Application.LoadLevel(0);
		
	}
	
	public override void Action(){
	
	}
}
