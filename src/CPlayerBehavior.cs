/*
 * Acts as a one-shot waypoint for the training player: on the player's trigger it sets the root's
 * yaw to rot degrees, passes b, dir, anistate and addspeed to setBehavior, then switches itself
 * off.
 */
using UnityEngine;

public class CPlayerBehavior : MonoBehaviour {

	public bool b;

	public Vector3 dir;

	public float rot;

	public string anistate;

	public float addspeed;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnTriggerStay(Collider collider)
	{
		if(collider.tag.Equals("PlayerTrigger"))
		{
			collider.transform.root.eulerAngles = Vector3.up * rot;
			collider.transform.root.GetComponent<CPlayer_Training>().setBehavior(b, dir, anistate, addspeed);

						
			gameObject.SetActive(false);
		}

	}
}
