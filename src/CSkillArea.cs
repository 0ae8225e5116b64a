/*
 * Deals a skill's damage once to each target that stays inside this trigger area during one
 * activation. OnEnable clears the hit list. If the root CUserSkillDmg has an ownid, OnEnable takes
 * atk and ownid from it. Otherwise it works out atk for the local player from level, weapon and
 * skill multiplier. OnTriggerStay then sends damage either to the Player through the network
 * controller or to enemy InterfaceNonePlayer components, and records each target so later frames
 * do not hit it again.
 */
using UnityEngine;
using System.Collections.Generic;

public class CSkillArea : MonoBehaviour { 
	
	public int atk = -1; 
	public int ownid = -1; 

	private Transform player;
	
	private CCheckWeapontoMob weapon; 
	
	private List<GameObject> colls_object = new List<GameObject>();	
	
	private float power = 1.0f;  

	private float regiest;
	
	void OnEnable(){
		colls_object.Clear();
		// A non-negative ownid marks a skill whose damage values were filled in when it was
		// spawned, so no local calculation is done.
		if(transform.root.GetComponent<CUserSkillDmg>().ownid >= 0)
		{
			ownid = transform.root.GetComponent<CUserSkillDmg>().ownid; 
			atk = transform.root.GetComponent<CUserSkillDmg>().atk; 
		}
		else
		{
			CPlayerController cpc = GameObject.Find("Player").GetComponent<CPlayerController>(); 
			
			player = cpc.transform;
			weapon = cpc.weaponecollision; 
			// The attack lookup key is the default body's base index, an underscore and the level
			// padded to two digits, so level 7 ends in "_07".
			string str = CPrefabManager.Instance.bodybaseidx[CPrefabManager.Instance.default_b_idx]+"_";  
			str += CPlayerData.Instance.lv.ToString("D2");
			
			UserWeapon user_weapon = CPrefabManager.Instance.GetUserData(CPrefabManager.Instance.default_weapone.name); 
			
			int playeratk = CGameSystemManager.Instance.getAttack(str); 
			int weaponatk = user_weapon.atk; 
			
			// Example: playeratk 40 and weaponatk 10 with skilldmg 1.5 give 50 * 1.5 = 75; the
			// cast to int drops any fraction.
			atk = (int)((playeratk + weaponatk) * (weapon.skillbullet[cpc.unitCommand.skillIndex].GetComponent<CPlayerSkillBullet>().skilldmg));
			power = weapon.power;
			regiest = weapon.regiest;
		}
	}
	
	void OnTriggerStay(Collider coll ){ 

		// A negative atk means no damage was set up, so nothing is hit.
		if(atk < 0)
			return;
		
		//객체 타입이 인터페이스를 상속받는지 확인하고 데미지를 계산.
		if(ownid >= 0)
		{
			// Only the root object named Player takes damage on this path, once per activation,
			// and the damage is sent to the network controller together with ownid.
			if(coll.transform.root.name.Equals("Player"))
			{
				if(colls_object.Contains(coll.transform.root.gameObject) == false)
				{
					colls_object.Add(coll.transform.root.gameObject); 
					CNetWorkPlayerController.Instance.setDamage(atk, ownid);
				}
			}
		}
		else if(coll.tag.Equals("Enemy"))
		{
			if(coll.transform.parent.GetComponent<InterfaceNonePlayer>() != null)
			{
				bool check = false; 
				// Parts that carry CReturnToBody are tracked by their body root, so several
				// colliders on one enemy share a single hit.
				if(coll.transform.parent.GetComponent<CReturnToBody>() != null)
				{
					for(int i=0; i<colls_object.Count; i++)
					{
						if(colls_object[i] == coll.transform.parent.GetComponent<CReturnToBody>().root.gameObject)
						{
							check = true; 
							return; 
						}
					}
					if(check == false)
					{
						coll.transform.parent.GetComponent<InterfaceNonePlayer>().hit(atk,player.position.x, power, regiest);  
						colls_object.Add(coll.transform.parent.GetComponent<CReturnToBody>().root.gameObject); 
					}
				}else{
					for(int i=0; i<colls_object.Count; i++)
					{
						if(colls_object[i] == coll.transform.parent.gameObject)
						{
							check = true; 
							return; 
						}
					}
					if(check == false)
					{
						coll.transform.parent.GetComponent<InterfaceNonePlayer>().hit(atk,player.position.x, power, regiest);  
						colls_object.Add(coll.transform.parent.gameObject); 
					}
				}
			}else{
				
				// When the parent has no InterfaceNonePlayer, the grandparent receives the hit and
				// is the object recorded.
				bool check = false; 
				for(int i=0; i<colls_object.Count; i++)
				{
					if(colls_object[i] == coll.transform.parent.parent.gameObject)
					{
						check = true;
						return; 
					}
				}
				if(check == false)
				{
					coll.transform.parent.parent.GetComponent<InterfaceNonePlayer>().hit(atk,player.position.x, power, regiest);
					colls_object.Add(coll.transform.parent.parent.gameObject); 
				}
			}
		}
	}
}
