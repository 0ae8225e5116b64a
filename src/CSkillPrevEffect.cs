/*
 * On enable, spawns and activates the preveffect prefab for the caster's current skill at this
 * object's position, setting x scale to -1 when the caster faces left. Another player's
 * CPlayer_Other chooses by skillidx and faces left when its localScale.x is negative. Otherwise
 * the root CPlayerController chooses by unitCommand.skillIndex and IsDirLeft. A null slot spawns
 * nothing, and so does an empty array on the local path.
 */
using UnityEngine;

public class CSkillPrevEffect : MonoBehaviour {
		
	void OnEnable(){
		
		CPlayerController controller = null;
		CPlayer_Other other = null;
		if(transform.root.GetComponent<CPlayer_Other>() != null)
		{
			other = transform.root.GetComponent<CPlayer_Other>();
			
			if(other.weaponkit.preveffect[other.skillidx] == null)
				return;
			
			GameObject prefab = Instantiate(other.weaponkit.preveffect[other.skillidx]); 
			
			prefab.transform.position = transform.position; 
			
			if(other.transform.localScale.x < 0)
			{
				PUtil.SetTrasnForm(prefab.transform, transform.position, new Vector3(-1,1,1)); 
			}else{
				PUtil.SetTrasnForm(prefab.transform, transform.position, new Vector3(1,1,1)); 
			}
			prefab.SetActive(true);  
		}
		else
		{
			controller = transform.root.GetComponent<CPlayerController>();
			if(controller.unit.weaponKit.preveffect.Length <= 0)
				return;
			
			if(controller.unit.weaponKit.preveffect[controller.unitCommand.skillIndex] == null)
				return; 
			
			GameObject prefab = Instantiate(controller.unit.weaponKit.preveffect[controller.unitCommand.skillIndex]); 
			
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
