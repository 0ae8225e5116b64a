using UnityEngine;

/// <summary>
/// Homing missile: it keeps its course for currenttime milliseconds, then turns toward the player
/// once and flies on. Tagged "EnemyBullet", it hurts the player with atk.
/// </summary>
public class CTraceBullet : CObjects {

	public long currenttime;
	public long delaytime = 500;

	private bool isturn;

	void Update() {
		if(CPlayerData.Instance.ispause) {
			return;
		}
		if(currenttime > 0) {
			currenttime -= (long)(Time.deltaTime * 1000);
		} else if(!isturn) {
			isturn = true;
			time = lifetime;
			GameObject player = GameObject.Find("Player");
			if(player != null) {
				float speed = direction.magnitude > 0 ? direction.magnitude : movespeed;
				Vector3 v = player.transform.position - transform.position;
				v.Normalize();
				direction = v * speed;
			}
		}
		transform.position += direction * Time.deltaTime;
		if(isturn) {
			countdown();
		}
	}

	public new void goOn(Vector3 dir) {
		init();
		direction = dir;
	}

	public override void reset() {
		base.reset();
		isturn = false;
		currenttime = delaytime;
	}
}
