/*
 * On enable, spawns the impact effect prefab for the caster's current skill at this object's
 * position and mirrors it on x to match the caster's facing. For a root with CPlayer_Other, the
 * prefab's CUserSkillDmg gets that player's scaled attack and numbertag, which sends CSkillArea
 * down its Player-damage path. Otherwise the local CPlayerController's weapon kit and skill index
 * choose the prefab and no damage data is written. A null slot spawns nothing.
 */
using UnityEngine;

public class CSkillEffects : MonoBehaviour {
	
	void OnEnable(){
		
		CPlayerController controller = null;
		CPlayer_Other other = null;
		if(transform.root.GetComponent<CPlayer_Other>() != null)
		{
			other = transform.root.GetComponent<CPlayer_Other>();
			
			if(other.weaponkit.impacteffect[other.skillidx] == null)
				return;
			
			GameObject prefab = Instantiate(other.weaponkit.impacteffect[other.skillidx]); 
			
			prefab.transform.position = transform.position; 
			
			if(other.transform.localScale.x < 0)
			{
				PUtil.SetTrasnForm(prefab.transform, transform.position, new Vector3(-1,1,1)); 
			}else{
				PUtil.SetTrasnForm(prefab.transform, transform.position, new Vector3(1,1,1)); 
			}
			// Example: getAtk 60 with skilldmg 2.5 gives 150; any fraction is dropped.
			prefab.GetComponent<CUserSkillDmg>().atk = (int) (other.getAtk() * other.weapon.GetComponent<CCheckWeapontoMob>().skillbullet[other.skillidx].GetComponent<CPlayerSkillBullet>().skilldmg); 
			prefab.GetComponent<CUserSkillDmg>().ownid = other.numbertag;

			prefab.SetActive(true);  
		}
		else
		{
			controller = transform.root.GetComponent<CPlayerController>();
			if(controller.unit.weaponKit.impacteffect.Length <= 0)
				return;
			
			if(controller.unit.weaponKit.impacteffect[controller.unitCommand.skillIndex] == null)
				return; 
			
			GameObject prefab = Instantiate(controller.unit.weaponKit.impacteffect[controller.unitCommand.skillIndex]); 
			
			prefab.transform.position = transform.position; 
			
			if(controller.unit.IsDirLeft)
			{
				PUtil.SetTrasnForm(prefab.transform, transform.position, new Vector3(-1,1,1)); 
			}else{
				PUtil.SetTrasnForm(prefab.transform, transform.position, new Vector3(1,1,1)); 
			}
			prefab.SetActive(true);  
		}
	}
}
