/*
 * Drives the buff timer icon. settime sets the icon and a full fill, and each unpaused Update
 * drains that fill over the given seconds while also ticking down every player buff. Expired buffs
 * are undone on the player and removed, and the parent hides once the timer and the buff list are
 * both empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class CUITimerFillAmount : MonoBehaviour {
	float time = 0f;
	float fulltime = 0f;

	public void settime(float seconds, Sprite icon) {
		fulltime = time = seconds;
		if(transform.parent.GetComponent<Image>() != null) {
			transform.parent.GetComponent<Image>().sprite = icon;
		}
		GetComponent<Image>().fillAmount = 1f;
	}

	void Update() {
		if(CPlayerData.Instance.ispause) {
			return;
		}
		if(time > 0f) {
			time -= Time.deltaTime;
			GetComponent<Image>().fillAmount = Mathf.Max(time, 0f) / fulltime;
		}
		for(int i = CPlayerData.Instance.buff.Count - 1; i >= 0; --i) {
			UserBuff b = CPlayerData.Instance.buff[i];
			// Buff times are kept in milliseconds, hence the factor of 1000; walking the list
			// backward keeps indexes valid across RemoveAt.
			b.currenttime -= Time.deltaTime * 1000f;
			if(b.currenttime <= 0f) {
				endBuff(b.buff);
				CPlayerData.Instance.buff.RemoveAt(i);
			}
		}
		if(time <= 0f && CPlayerData.Instance.buff.Count == 0) {
			transform.parent.gameObject.SetActive(false);
		}
	}

	void endBuff(string buff) {
		GameObject go = GameObject.Find("Player");
		if(go == null || go.GetComponent<CPlayerController>() == null) {
			return;
		}
		CPlayerController player = go.GetComponent<CPlayerController>();
		if(buff.Equals("Shiled")) {
			player.shiled = 0;
			transform.root.FindChild("HUD/Joystick/Canvas/Hpbar/Shiled_Bar").GetComponent<Image>().fillAmount = 0f;
		} else if(buff.Equals("Defence")) {
			player.armor = 0;
		} else if(buff.Equals("AddAtk")) {
			player.weaponecollision.addatk = 0;
		} else if(buff.Equals("AtkUp")) {
			player.weaponecollision.atk = player.prevatk;
		} else if(buff.Equals("AntiRegiest")) {
			player.weaponecollision.regiest = 0;
		}
	}
}
