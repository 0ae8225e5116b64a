/*
 * Turns the player's swim state on and off and swaps the Water and Forest ambient sounds under the
 * UICamera object while this trigger stays in or leaves a WaterZone-tagged collider. Update looks
 * up the UI root, the main camera and the root CPlayerController every frame until they are found.
 * Until the camera is set, both trigger handlers return without doing anything.
 */
using UnityEngine;

public class CCheckWater : MonoBehaviour {
	
	public Transform _camera; 
	public Transform ui; 

	private CPlayerController player; 
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
		if(ui == null)
		{
			if(GameObject.Find("UICamera") == null)
				return; 
			
			ui = GameObject.Find("UICamera").transform; 
		}
		
		if(_camera == null)
		{
			if(Camera.main == null)
				return; 
			
			_camera = Camera.main.transform; 
		}
		
		if(player == null)
		{
			player = transform.root.GetComponent<CPlayerController>(); 
		}
	}
	
	void OnTriggerStay(Collider collider)
	{
		if(collider.tag.Equals("WaterZone"))
		{	
			if(_camera == null)
				return; 
			
			player.setSwim(true); 
			
			ui.FindChild("AmbientSound").FindChild("Water").gameObject.SetActive(true); 
			ui.FindChild("AmbientSound").FindChild("Forest").gameObject.SetActive(false); 
		}
	}
	
	void OnTriggerExit(Collider collider)
	{
		
		if(collider.tag.Equals("WaterZone"))
		{
			if(_camera == null)
				return; 
			
			player.setSwim(false); 
			
			ui.FindChild("AmbientSound").FindChild("Water").gameObject.SetActive(false); 
			ui.FindChild("AmbientSound").FindChild("Forest").gameObject.SetActive(true); 
		}
	}
}
