using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Hides whatever enters it, except the player, enemies and any tag listed in othertags.
/// </summary>
public class CRemoveItemTrigger : MonoBehaviour {

	//삭제되지 말아야 할 오브젝트들
	public List<string> othertags;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerStay(Collider collider)
	{
		if(!collider.tag.Equals("Player"))
		{
			//무시할지 확인
			if(!collider.tag.Equals("Enemy"))
			{
				bool contains = false;
				//하지 말아야할 리스트의 태그와 일치하는지
				for(int i = 0; i < othertags.Count; i++)
				{
					if(othertags[i].Equals(collider.tag))
					{
						contains = true;
						break;
					}
				}
				
				if(!contains)
				{
					//플렛폼
					if(!collider.tag.Equals("Platform"))
					{
						// Deactivated rather than destroyed, so pooled items can be reused;
						// velocity is cleared so they don't keep their momentum when the pool
						// fires them again.
						collider.gameObject.SetActive(false);
						
						if(collider.GetComponent<Rigidbody>() != null)
						{
							collider.GetComponent<Rigidbody>().velocity = Vector3.zero;
						}
						
						//상자
						if(collider.GetComponent<CBrokenAbleObject>() != null)
						{
							collider.GetComponent<CBrokenAbleObject>().play();
						}
						
					}else{
						// Platforms hide their parent and reset their own local offset, so they
						// return in place.
						collider.transform.parent.gameObject.SetActive(false);
						collider.transform.localPosition = Vector3.zero;
					}
				}
			}
		}
	}
}
