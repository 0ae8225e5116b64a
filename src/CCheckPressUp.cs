/*
 * Kills the player when crushed: once the player's trigger is inside and ground is also in this
 * volume, the game pauses, the retry button hides and hit points drop to zero.
 */
using UnityEngine;

public class CCheckPressUp : MonoBehaviour {

	public CPressController root;

	private bool onplayer;

	private CUIController ui;
	
	// Use this for initialization
	void Start ()
	{}
	
	// Update is called once per frame
	void Update ()
	{
		if(ui == null)
		{
			// The UI controller is looked up each frame until it is found.
			ui = GameObject.Find("UICamera").GetComponent<CUIController>();
		}
	}
	
	void OnTriggerStay(Collider collider)
	{
		if(collider.tag.Equals("PlayerTrigger"))
		{
			onplayer = true;
		}
		
		if(collider.tag.Equals("Ground") && onplayer)
		{
			CPlayerData.Instance.ispause = true;
			
			ui.retrybutton.SetActive(false);

			CPlayerData.Instance.playerHitPoint = 0;

			ui.setPlayerHitPoint();
			
		}
	}
	
	void OnTriggerExit(Collider collider)
	{
		if(collider.tag.Equals("PlayerTrigger"))
		{
			onplayer = false;
		}
	}

}
