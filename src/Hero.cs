/*
 * Holds the most recently awakened Hero in ins; on destroy it is cleared only if it still refers
 * to this one.
 */
using UnityEngine;

public class Hero : MonoBehaviour {

	public static Hero ins;
	public static int ready = 0;

	public Unit unit;
	public float timeLastFight;
	public InterfaceNonePlayer monsterLastFight;

	void Awake() {
		ins = this;
		unit = GetComponent<Unit>();
	}

	void OnDestroy() {
		if (ins == this) {
			ins = null;
		}
	}
}
