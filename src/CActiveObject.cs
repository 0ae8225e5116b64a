using UnityEngine;
using System.Collections.Generic;
public class CActiveObject : MonoBehaviour {
	bool isActivity = false;
	public List<GameObject> objects;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnTriggerStay(Collider coll)
	{
		// The flag together with the deactivation below makes this fire once, the first time the
		// player touches the trigger.
		if (coll.tag.Equals ("Player") && !isActivity) {
			isActivity =true;
			for (int i=0;i<objects.Count;i++)
				objects [i].SetActive (true);
			gameObject.SetActive(false);
		}
	}
}
