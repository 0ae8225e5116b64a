using UnityEngine;

/// <summary>
/// Pooled enemy bullet: goOn sends it off with a velocity, reset parks it. It is tagged
/// "EnemyBullet", so the player takes atk from it on contact.
/// </summary>
public class CObjects : InterfaceNonePlayer {

	public float lifetime = 5f;

	protected float time;
	private bool isgo;
	private bool isinit;
	private Quaternion originrot;

	protected void init() {
		if(isinit) {
			return;
		}
		isinit = true;
		originrot = transform.localRotation;
	}

	void Update() {
		if(CPlayerData.Instance.ispause || !isgo) {
			return;
		}
		transform.position += direction * Time.deltaTime;
		countdown();
	}

	protected void countdown() {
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

	public void goOn(Vector3 dir) {
		init();
		direction = dir;
		time = lifetime;
		isgo = true;
	}

	public override void reset() {
		init();
		isgo = false;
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
