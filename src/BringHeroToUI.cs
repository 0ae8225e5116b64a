/*
 * When enabled, calls In_Manikin on the hero, moves the hero to the UI layer, parents it under
 * this object and calls PUtil.InitTransform on it.
 */
using UnityEngine;

public class BringHeroToUI : MonoBehaviour {

	void OnEnable()
	{
		Hero.ins.unit.In_Manikin ();
		PUtil.ChangeLayer (Hero.ins.gameObject, LayerMask.NameToLayer ("UI"));
		Hero.ins.transform.parent = transform;
		PUtil.InitTransform (Hero.ins.transform);
	}
}
