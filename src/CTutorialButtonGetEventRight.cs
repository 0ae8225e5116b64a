/*
 * Skill button for the tutorial. A press is raycast from the UI camera, and only a hit on this
 * object counts: it brightens the image and, once the cooldown is over, asks the tutorial player
 * to use the bound skill. setSkill or setSkill2 must run first, because Update does nothing while
 * no skill is bound. Both end in bind, which reads the skill from the player's weapon and starts a
 * full cooldown. FixedUpdate then counts that down and drains the Shadow image.
 */
using UnityEngine;
using UnityEngine.UI;

public class CTutorialButtonGetEventRight : CButtons {

	CTutorialPlayerController player;

	Image _button;
	Color _color = new Color(1.0f, 1.0f, 1.0f, 0.5f);
	public string dir = "Skill";
	float skillcool;
	public float cooltime;

	string callskill = string.Empty;

	CPlayerSkillBullet skill;

	void Start() {
		_button = transform.FindChild("Image").GetComponent<Image>();
		uiCamera = transform.root.GetComponent<Camera>();
		if(uiCamera == null) {
			uiCamera = GameUtil.SearchCameraInRoot(transform);
		}
	}

	void Update() {
		if(skill == null) {
			return;
		}
		// Mouse input is read only in the Windows editor and touches only on Android; any ended
		// touch releases, wherever it was.
		if(Application.platform == RuntimePlatform.WindowsEditor) {
			if(Input.GetMouseButtonDown(0)) {
				press(Input.mousePosition);
			}
			if(Input.GetMouseButtonUp(0)) {
				release();
			}
		} else if(Application.platform == RuntimePlatform.Android) {
			for(int i = 0; i < Input.touchCount; i++) {
				if(Input.GetTouch(i).phase == TouchPhase.Began) {
					press(Input.GetTouch(i).position);
				} else if(Input.GetTouch(i).phase == TouchPhase.Ended) {
					release();
				}
			}
		}
	}

	void press(Vector3 position) {
		ray = uiCamera.ScreenPointToRay(position);
		if(!Physics.Raycast(ray, out hit) || hit.transform.gameObject != gameObject) {
			return;
		}
		_color.a = 1.0f;
		_button.color = _color;
		// The button still lights during the cooldown; only the use is blocked.
		if(skillcool > 0.0f) {
			return;
		}
		// "Skill2" selects slot 1 and any other dir selects slot 0, the same choice bind makes.
		int i = dir.Equals("Skill2") ? 1 : 0;
		bool used;
		// The cooldown starts only when SkillAttack or UserSkill reports the skill used.
		if(skill.Type != CPlayerSkillBullet.SkillType.Buff) {
			used = player.SkillAttack(callskill, i);
		} else {
			used = player.UserSkill(callskill, i);
		}
		if(used) {
			skillcool = cooltime;
			transform.FindChild("Shadow").GetComponent<Image>().fillAmount = 1.0f;
			if(transform.FindChild("Sound") != null && transform.FindChild("Sound").GetComponent<AudioSource>() != null) {
				transform.FindChild("Sound").GetComponent<AudioSource>().Play();
			}
		}
	}

	void release() {
		_color.a = 0.5f;
		_button.color = _color;
	}

	void FixedUpdate() {
		if(CPlayerData.Instance.ispause) {
			return;
		}
		if(skillcool > 0) {
			skillcool -= Time.fixedDeltaTime;
			// E.g. a cooltime of 10 with 4 s left fills the shadow to 0.4.
			transform.FindChild("Shadow").GetComponent<Image>().fillAmount = skillcool / cooltime;
		}
	}

	public void setSkill() {
		skill = null;
		callskill = string.Empty;
		if(player == null) {
			if(GameObject.Find("Player") == null) {
				return;
			}
			player = GameObject.Find("Player").GetComponent<CTutorialPlayerController>();
		}
		bind();
	}

	public void setSkill2(CPlayerController p) {
		skill = null;
		callskill = string.Empty;
		if(player == null) {
			player = p as CTutorialPlayerController;
		}
		bind();
	}

	void bind() {
		skill = player.weaponecollision.skillbullet[dir.Equals("Skill2") ? 1 : 0].GetComponent<CPlayerSkillBullet>();
		cooltime = skill.cooltime;
		transform.FindChild("Image").GetComponent<Image>().sprite = skill._skillIcon;
		callskill = skill.name;
		// A newly bound skill starts on a full cooldown.
		skillcool = cooltime;
		transform.FindChild("Shadow").GetComponent<Image>().fillAmount = 1.0f;
	}

	public override void Action() {
	}
}
