using UnityEngine;

/// <summary>
/// Homing missile: it keeps its course for currenttime milliseconds, then turns toward the player
/// once and flies on. Tagged "EnemyBullet", it hurts the player with atk.
/// </summary>
public class CTraceBullet : InterfaceNonePlayer {

	public long currenttime;
	public long delaytime = 500;
	public float lifetime = 5f;

	private float time;
	private bool isturn;
	private bool isinit;
	private Quaternion originrot;

	void init() {
		if(isinit) {
			return;
		}
		isinit = true;
		originrot = transform.localRotation;
	}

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
			time -= Time.deltaTime;
			if(time <= 0) {
				reset();
				if(transform.parent == null) {
					Destroy(gameObject);
				} else {
					gameObject.SetActive(false);
				}
			}
		}
	}

	public void goOn(Vector3 dir) {
		init();
		direction = dir;
	}

	public override void reset() {
		init();
		isturn = false;
		currenttime = delaytime;
		direction = Vector3.zero;
		transform.localRotation = originrot;
	}

	public override void addBuff(int i) {
	}

	public override void addDeBuff(int i) {
	}

	public override void hit(int dmg, float x, float power, float regist) {
	}

	public override int getHitPoint() {
		return 0;
	}
}
