/*
 * Breaks a prop: play runs its break clip and/or spawns an effect copy, and Update then destroys
 * the object, waiting for the clip to stop when an Animation is present and otherwise on the next
 * frame.
 */
using UnityEngine;

public class CBrokenAbleObject : MonoBehaviour {

	private bool isactive;
	
	public bool test;

	private AnimationState state;

	public GameObject effects;

	public string index;

	// Use this for initialization
	void Start () {
		if(GetComponent<Animation>() != null)
		{
			Animation animation = GetComponent<Animation>();
			
			state = animation["Item01 02"];			
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(isactive)
		{
			//애니메이션
			if(GetComponent<Animation>() != null)
			{
				if(!state.enabled)
				{
					Destroy(gameObject);
				}
			}
			else
			{
				Destroy(gameObject);
			}	
		}
	}
	
	public void play()
	{
		// A non-empty index clears the player's current quest and plays the HUD completion
		// animation.
		if(index.Length > 0){
			CPlayerData.Instance.questIndex = string.Empty;
			
			GameObject.Find("UICamera/HUD/Canvas2/Resource_tap/Complete").GetComponent<Animation>().Play();
		}
		if(GetComponent<Animation>() != null)
		{
			GetComponent<Animation>().Play("Item01 02");

			isactive = true;
		}

		if(effects != null)
		{
			isactive = true;
			
			GameObject go = Instantiate(effects);
			
			go.transform.position = transform.position;
			
			go.SetActive(true);

		}
		
	}
}
