using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The weapon's hit area. Each enemy body is hit once per swing; removecolls starts a new swing.
/// It also holds the weapon's skills: the skill bullets and the skill effect.
/// </summary>
public class CCheckWeapontoMob : MonoBehaviour {

	public int atk = 0;
	public int addatk = 0;
	public float power = 1f;
	public int regiest = 0;
	public GameObject skilleffect;
	public GameObject[] skillbullet = new GameObject[0];

	private List<GameObject> colls = new List<GameObject>();

	public void removecolls() {
		colls.Clear();
	}

	void OnTriggerEnter(Collider coll) {
		HitEnemy(coll);
	}

	void OnTriggerStay(Collider coll) {
		HitEnemy(coll);
	}

	void HitEnemy(Collider coll) {
		if (!coll.tag.Equals("Enemy")) {
			return;
		}

		// The enemy is the collider's parent, or its grandparent when the parent is only a part;
		// a part that names its body through CReturnToBody counts as that body.
		Transform parent = coll.transform.parent;
		if (parent == null) {
			return;
		}
		InterfaceNonePlayer mob = parent.GetComponent<InterfaceNonePlayer>();
		GameObject body = parent.gameObject;
		if (mob == null) {
			if (parent.parent == null) {
				return;
			}
			mob = parent.parent.GetComponent<InterfaceNonePlayer>();
			body = parent.parent.gameObject;
		} else if (parent.GetComponent<CReturnToBody>() != null) {
			body = parent.GetComponent<CReturnToBody>().root.gameObject;
		}

		if (mob == null || colls.Contains(body)) {
			return;
		}
		colls.Add(body);
		mob.hit(atk + addatk, transform.root.position.x, power, regiest);
	}
}
