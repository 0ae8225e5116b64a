/*
 * Weapon settings: the owning unit, the weapon type, and two effect prefab arrays that are empty
 * by default.
 */
using UnityEngine;

public class WeaponKit : MonoBehaviour {

	public Unit unit;
	public WeaponType weaponType = WeaponType.Sword;
	public GameObject[] impacteffect = new GameObject[0];
	public GameObject[] preveffect = new GameObject[0];
}
