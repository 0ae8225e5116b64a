/*
 * Each time it is enabled, copies type and itemType into CWeaponFrame's static fields and sets the
 * changed flag.
 */
using UnityEngine;

public class CWeaponFrameDataInput : MonoBehaviour {

	public CWeaponFrame target;
	public int type;
	public int itemType;

	void OnEnable() {
		CWeaponFrame.type = type;
		CWeaponFrame.itemType = itemType;
		CWeaponFrame.changed = true;    
	}
}
