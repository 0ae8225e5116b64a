using UnityEngine;

public class CRotationTrap : InterfaceTrap {

	public Vector3 Rotationdir;
	private Transform body;

	// Use this for initialization
	void Start () {
		body = transform.FindChild ("Body");
		isactivity = true;
	}
	
	// Update is called once per frame
	void Update () {
		if(CPlayerData.Instance.ispause){
			return;
		}
		if(isactivity){
			if(body != null){
				// Rotates by speed degrees every frame, so spin rate depends on frame rate.
				body.transform.Rotate(Rotationdir,speed);
			}
		}
	}

	public override void active(){
		
	}

	public override void deactive(){
		
	}
}
