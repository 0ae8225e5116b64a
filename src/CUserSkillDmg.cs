/*
 * Holds atk and ownid for a spawned skill; -1 means unset.
 */
using UnityEngine;

public class CUserSkillDmg : MonoBehaviour {
	
	public int atk = -1; 
	public int ownid = -1; 
}
