/*
 * Runs the action buttons "Attack", "Jump", "Skill" and "Skill2", chosen by `dir`. Update binds
 * the "Player" controller on first use, and skill buttons take their cooldown and icon from
 * `weaponecollision.skillbullet` entry 0 or 1. A press (mouse down in the editor, a touch Began on
 * Android) fires the action once. Attack starts a melee that is ended on release. A skill fires
 * only when `skillcool` has run out and the player accepts the call. FixedUpdate counts the
 * cooldown down and draws it on the "Shadow" image. setSkill or setSkill2 must bind `skill` and
 * `callskill` before a skill button is pressed, because the press reads `skill.Type`.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class CButtonGetEventRight : CButtons {

	/// <summary>
	/// Finger that owns the current press, or -1 when no finger does.
	/// </summary>
	int touchid = -1;

	CPlayerController player;

	long currenttime;
	long currenttime2;

	bool touched = false;

	Image _button;
	Color _color;
	/// <summary>
	/// Values other than the four action names match no branch, so a press only changes the
	/// button's alpha.
	/// </summary>
	public string dir = "Left";
	/// <summary>
	/// Seconds of cooldown left; while it is above zero, skill presses do nothing.
	/// </summary>
	float skillcool;
	/// <summary>
	/// Public so it can be set in the inspector, but it is overwritten from the skill bullet
	/// whenever a skill is bound.
	/// </summary>
	public float cooltime;

	/// <summary>
	/// Skill name handed to SkillAttack or UserSkill; it is empty until setSkill or setSkill2 runs.
	/// </summary>
	string callskill = string.Empty;

	CPlayerSkillBullet skill;

	/// <summary>
	/// Marks a melee started by this button so that MeleeAttackEnd is sent exactly once on release.
	/// </summary>
	bool touchedAttack = false;

	// Use this for initialization
	void Start () {
		// Skill buttons tint their child "Image", which holds the skill icon; other buttons tint
		// their own Image.
		if(dir.Equals("Skill")){
			_button = transform.FindChild("Image").GetComponent<Image>();
		}else if(dir.Equals("Skill2")){
			_button = transform.FindChild("Image").GetComponent<Image>();
		}else{
			_button = GetComponent<Image>();
		}
		// White at half alpha when idle; a press raises the alpha to 1.
		_color = new Color(1.0f,1.0f,1.0f, 0.5f);
		uiCamera = transform.root.GetComponent<Camera>();

		// Falls back to searching for a camera when the root object has none.
		if(uiCamera == null) {
			uiCamera = GameUtil.SearchCameraInRoot(transform);
		}
	}

	void Update(){

		if(player == null) {
			if(GameObject.Find("Player") == null) {			
				return;
			}
			player = GameObject.Find("Player").GetComponent<CPlayerController>();
			// This binding sets only the cooldown and icon; `skill`, `callskill` and `skillcool`
			// are set by setSkill or setSkill2.
			if(dir.Equals("Skill")) {
				cooltime = player.weaponecollision.skillbullet[0].GetComponent<CPlayerSkillBullet>().cooltime;
				transform.FindChild("Image").GetComponent<Image>().sprite = player.weaponecollision.skillbullet[0].GetComponent<CPlayerSkillBullet>()._skillIcon;
			} else if(dir.Equals("Skill2")) {
				// A weapon with fewer than two skill bullets deactivates the Skill2 button, which
				// also stops its Update.
				if(player.weaponecollision.skillbullet.Length <= 1) {
					gameObject.SetActive(false);
					return;
				}
				cooltime = player.weaponecollision.skillbullet[1].GetComponent<CPlayerSkillBullet>().cooltime;
				transform.FindChild("Image").GetComponent<Image>().sprite = player.weaponecollision.skillbullet[1].GetComponent<CPlayerSkillBullet>()._skillIcon;
			}
		}


		if(Application.platform == RuntimePlatform.WindowsEditor) {
            if(Input.GetMouseButtonDown(0)){
				ray = uiCamera.ScreenPointToRay(Input.mousePosition);
				if(Physics.Raycast(ray, out hit)) {
					if(hit.transform.gameObject != gameObject) {
						_color.a = 0.5f;
						touched = false;
						_button.color = _color;
					} else {
						_color.a = 1.0f;
						touched = true;
						if(dir.Equals("Attack")){
							touchedAttack = true;
							player.MeleeAttack();
							if(transform.FindChild("Sound").GetComponent<AudioSource>() != null) {
								transform.FindChild("Sound").GetComponent<AudioSource>().Play();
							}
						}
						else if(dir.Equals("Jump")){
							player.Jump();
							if(transform.FindChild("Sound").GetComponent<AudioSource>() != null) {
								transform.FindChild("Sound").GetComponent<AudioSource>().Play();
							}
						}else if(dir.Equals("Skill")){
							// Non-buff skills go through SkillAttack and buffs through UserSkill,
							// with index 0 for Skill and 1 for Skill2. The cooldown restarts only
							// when the call returns true, so a rejected skill can be tried again
							// on the next press.
							if(skill.Type != CPlayerSkillBullet.SkillType.Buff) {
								if(skillcool <= 0.0f && player.SkillAttack(callskill, 0)) {
									skillcool = cooltime;
									transform.FindChild("Shadow").GetComponent<Image>().fillAmount = 1.0f;
									if(transform.FindChild("Sound").GetComponent<AudioSource>() != null) {
										transform.FindChild("Sound").GetComponent<AudioSource>().Play();
                                    }
                                }
							} else {
								if(skillcool <= 0.0f && player.UserSkill(callskill, 0)) {
									skillcool = cooltime;
									transform.FindChild("Shadow").GetComponent<Image>().fillAmount = 1.0f;
									if(transform.FindChild("Sound").GetComponent<AudioSource>() != null) {
										transform.FindChild("Sound").GetComponent<AudioSource>().Play();
									}
								} 
							}
						}else if(dir.Equals("Skill2")){
							if(skill.Type != CPlayerSkillBullet.SkillType.Buff) {
								if(skillcool <= 0.0f && player.SkillAttack(callskill, 1)) {
									skillcool = cooltime;
									transform.FindChild("Shadow").GetComponent<Image>().fillAmount = 1.0f;
									if(transform.FindChild("Sound").GetComponent<AudioSource>() != null) {
										transform.FindChild("Sound").GetComponent<AudioSource>().Play();
									}
                                }
							} else {
								if(skillcool <= 0.0f && player.UserSkill(callskill, 1)) {
									skillcool = cooltime;
									transform.FindChild("Shadow").GetComponent<Image>().fillAmount = 1.0f;
									if(transform.FindChild("Sound").GetComponent<AudioSource>() != null) {
										transform.FindChild("Sound").GetComponent<AudioSource>().Play();
									}
								}
							}
						}
						// The alpha is applied after the action, whether or not a skill was
						// accepted.
						_button.color = _color;
					}
				} else {
					_color.a = 0.5f;
					touched = false;
					_button.color = _color;
				}
			}
			// Mouse up releases the button only if the ray hits something, but it ends a melee in
			// either case.
			if(Input.GetMouseButtonUp(0)){
				ray = uiCamera.ScreenPointToRay(Input.mousePosition);
				if(Physics.Raycast(ray, out hit)){
					_color.a = 0.5f;
					touched = false;
					_button.color = _color;
				}
				if(touchedAttack) {
					touchedAttack = false;
					player.MeleeAttackEnd();

				}
			}
		}
		else if(Application.platform == RuntimePlatform.Android){
			Touch[] touches = Input.touches;
			for(int i = 0; i < Input.touchCount; i++) {
				// Only the Began phase fires actions, so holding a finger down does not repeat an
				// attack or jump.
				if(touches[i].phase == TouchPhase.Began) {
					ray = uiCamera.ScreenPointToRay(touches[i].position);
					if(Physics.Raycast(ray, out hit)){
						if(hit.transform.gameObject == gameObject) {
							_color.a = 1.0f;
							touched = true;
							if(dir.Equals("Attack")){
								touchedAttack = true;
								player.MeleeAttack();
								if(transform.FindChild("Sound").GetComponent<AudioSource>() != null) {
									transform.FindChild("Sound").GetComponent<AudioSource>().Play();
								}
							}
							else if(dir.Equals("Jump")){
								player.Jump();
								if(transform.FindChild("Sound").GetComponent<AudioSource>() != null) {
									transform.FindChild("Sound").GetComponent<AudioSource>().Play();
								}
							}else if(dir.Equals("Skill")){
								if(skill.Type != CPlayerSkillBullet.SkillType.Buff) {
									if(skillcool <= 0.0f && player.SkillAttack(callskill, 0)) {
										skillcool = cooltime;
										transform.FindChild("Shadow").GetComponent<Image>().fillAmount = 1.0f;
										if(transform.FindChild("Sound").GetComponent<AudioSource>() != null) {
											transform.FindChild("Sound").GetComponent<AudioSource>().Play();
										}
									}
								} else {
									if(skillcool <= 0.0f && player.UserSkill(callskill, 0)) {
										skillcool = cooltime;
										transform.FindChild("Shadow").GetComponent<Image>().fillAmount = 1.0f;
										if(transform.FindChild("Sound").GetComponent<AudioSource>() != null) {
											transform.FindChild("Sound").GetComponent<AudioSource>().Play();
										}
									} 
								}
							}else if(dir.Equals("Skill2")){
								if(skill.Type != CPlayerSkillBullet.SkillType.Buff) {
									if(skillcool <= 0.0f && player.SkillAttack(callskill, 1)) {
										skillcool = cooltime;
										transform.FindChild("Shadow").GetComponent<Image>().fillAmount = 1.0f;
										if(transform.FindChild("Sound").GetComponent<AudioSource>() != null) {
											transform.FindChild("Sound").GetComponent<AudioSource>().Play();
										}
									}
								} else {
									if(skillcool <= 0.0f && player.UserSkill(callskill, 1)) {
										skillcool = cooltime;
										transform.FindChild("Shadow").GetComponent<Image>().fillAmount = 1.0f;
										if(transform.FindChild("Sound").GetComponent<AudioSource>() != null) {
											transform.FindChild("Sound").GetComponent<AudioSource>().Play();
										}
									}
								}
								
							}
							_button.color = _color;
							touchid = touches[i].fingerId;
						}
						// The owning finger beginning a touch on another object releases the
						// button.
						if(touched && hit.transform.gameObject != gameObject && touches[i].fingerId == touchid) {
							_color.a = 0.5f;
							touched = false;
							_button.color = _color; 
							touchid = -1;
						}
					}
				} else if(touches[i].phase == TouchPhase.Ended){
					// A touch that ends releases the button only when its ray hits a collider and
					// it is the owning finger.
					if(touched){
						ray = uiCamera.ScreenPointToRay(touches[i].position);
						if(Physics.Raycast(ray, out hit) && touches[i].fingerId == touchid) {
							_color.a = 0.5f;
							touched = false;
							_button.color = _color; 
							touchid = -1;
						}
					}
					// Any touch that ends while a melee is active ends the melee, whichever finger
					// it is.
					if(touchedAttack) {
						touchedAttack = false;
						player.MeleeAttackEnd();
					}
				}
			}
		}

	}

	/// <summary>
	/// The cooldown freezes while the game is paused. For example, with cooltime 5 and 2 seconds
	/// elapsed, skillcool is 3 and the shadow fill is 3 / 5 = 0.6.
	/// </summary>
	void FixedUpdate(){
		if(CPlayerData.Instance.ispause){
			return;
		}
		if(skillcool > 0){
			skillcool -= Time.fixedDeltaTime;
			transform.FindChild("Shadow").GetComponent<Image>().fillAmount = skillcool / cooltime;
		}
	}

	/// <summary>
	/// Rebinds this button's skill from the player's current weapon, first finding "Player" if
	/// needed. It returns with `skill` null when there is no player. The new skill starts on a full
	/// cooldown, and the method ends by forcing a garbage collection.
	/// </summary>
	public void setSkill(){
		skill = null;
		callskill = string.Empty;
        if (dir.Equals("Skill"))
        {
            if (player == null)
            {
                if (GameObject.Find("Player") == null)
                {
                    return;
                }
                player = GameObject.Find("Player").GetComponent<CPlayerController>();
            }
            cooltime = player.weaponecollision.skillbullet[0].GetComponent<CPlayerSkillBullet>().cooltime;
            transform.FindChild("Image").GetComponent<Image>().sprite = player.weaponecollision.skillbullet[0].GetComponent<CPlayerSkillBullet>()._skillIcon;
			skill = player.weaponecollision.skillbullet[0].GetComponent<CPlayerSkillBullet>();
			callskill = skill.name;
			skillcool = cooltime;
			transform.FindChild("Shadow").GetComponent<Image>().fillAmount = 1.0f;
        }
		else if (dir.Equals("Skill2"))
        {
            if (player == null)
            {
                if (GameObject.Find("Player") == null)
                {
                    return;
                }
                player = GameObject.Find("Player").GetComponent<CPlayerController>();
            }
            cooltime = player.weaponecollision.skillbullet[1].GetComponent<CPlayerSkillBullet>().cooltime;
            transform.FindChild("Image").GetComponent<Image>().sprite = player.weaponecollision.skillbullet[1].GetComponent<CPlayerSkillBullet>()._skillIcon;
			skill = player.weaponecollision.skillbullet[1].GetComponent<CPlayerSkillBullet>();
			callskill = skill.name;
			skillcool = cooltime;
			transform.FindChild("Shadow").GetComponent<Image>().fillAmount = 1.0f;
		}
		System.GC.Collect();
    }

	/// <summary>
	/// Same as setSkill, but it takes the controller directly; `p` is used only when no player is
	/// bound yet.
	/// </summary>
	public void setSkill2(CPlayerController p){
		skill = null;
		callskill = string.Empty;
        if (dir.Equals("Skill"))
        {
            if (player == null)
            {
                player = p;
            }
            cooltime = player.weaponecollision.skillbullet[0].GetComponent<CPlayerSkillBullet>().cooltime;
            transform.FindChild("Image").GetComponent<Image>().sprite = player.weaponecollision.skillbullet[0].GetComponent<CPlayerSkillBullet>()._skillIcon;
			skill = player.weaponecollision.skillbullet[0].GetComponent<CPlayerSkillBullet>();
			callskill = skill.name;
			skillcool = cooltime;
			transform.FindChild("Shadow").GetComponent<Image>().fillAmount = 1.0f;
        }
		else if (dir.Equals("Skill2"))
        {
            if (player == null)
            {
                player = p;
            }
            cooltime = player.weaponecollision.skillbullet[1].GetComponent<CPlayerSkillBullet>().cooltime;
            transform.FindChild("Image").GetComponent<Image>().sprite = player.weaponecollision.skillbullet[1].GetComponent<CPlayerSkillBullet>()._skillIcon;
			skill = player.weaponecollision.skillbullet[1].GetComponent<CPlayerSkillBullet>();
			callskill = skill.name;
			skillcool = cooltime;
			transform.FindChild("Shadow").GetComponent<Image>().fillAmount = 1.0f;
		}
		GC.Collect();
    }

	/// <summary>
	/// Required override, left empty; all input is handled in Update.
	/// </summary>
	public override void Action() {

	}
}
