/*
 * A countdown in Update spawns a copy of spikeball every throwtime seconds at point, or at the
 * golem, aimed along x at the object named Player. hit subtracts a returned ball's returndamage,
 * updates the bar and, at zero, records the lap time and advances through end.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The golem throws spike balls at the player and is hurt only by a ball the player sent back.
/// </summary>
public class CGolem : MonoBehaviour {

	public int maxhitpoint = 100;
	public int atk = 10;
	public GameObject spikeball;
	public Transform point;
	public float throwtime = 3f;
	public Image hpbar;
	public CNextScene end;

	private int hitpoint;
	private float time;

	void Start() {
		hitpoint = maxhitpoint;
		time = throwtime;
	}

	void Update() {
		if(CPlayerData.Instance.ispause || hitpoint <= 0 || spikeball == null) {
			return;
		}
		time -= Time.deltaTime;
		if(time > 0) {
			return;
		}
		time = throwtime;
		GameObject player = GameObject.Find("Player");
		Vector3 pos = point != null ? point.position : transform.position;
		GameObject go = Instantiate(spikeball);
		go.transform.position = pos;
		CSpikeBall ball = go.GetComponent<CSpikeBall>();
		ball.atk = atk;
		ball.direction = Vector3.zero;
		// Only x is set, to ±1: player at x 5 and spawn at x 2 give 1; a player at or left of the
		// spawn, or none found, gives -1.
		ball.direction.x = (player != null && player.transform.position.x > pos.x) ? 1 : -1;
		go.SetActive(true);
	}

	public void hit(CSpikeBall ball) {
		if(hitpoint <= 0) {
			return;
		}
		hitpoint -= ball.returndamage;
		if(hpbar == null && BossHpBar.ins != null) {
			hpbar = BossHpBar.ins.hpbar;
		}
		if(hpbar != null) {
			// Clamped at zero, so with maxhitpoint 100 a hit that drops hitpoint to -20 shows an
			// empty bar rather than a negative fill.
			hpbar.fillAmount = Mathf.Max(0, hitpoint) / (float)maxhitpoint;
		}
		if(hitpoint <= 0) {
			CPlayerData.Instance.finishlaptime = CPlayerData.Instance.laptime;
			if(end != null) {
				end.next();
			}
		}
	}

	public int getHitPoint() {
		return hitpoint;
	}
}
