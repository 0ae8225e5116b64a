/*
 * The last awakened bar is published through ins, which is cleared on destroy only if it still
 * points here.
 */
using UnityEngine;
using UnityEngine.UI;

public class BossHpBar : MonoBehaviour {

	public static BossHpBar ins { get; private set; }
	public Image hpbar;

	void Awake(){
		ins = this;

	}

	void OnDestroy(){
		if (ins == this)
			ins = null;
	}
}
