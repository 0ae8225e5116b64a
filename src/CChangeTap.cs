using UnityEngine;

public class CChangeTap : MonoBehaviour {
	
	public GameObject target;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	/// <summary>
	/// Hides this button's parent panel and shows the target panel.
	/// </summary>
	public void press(){
		transform.parent.gameObject.SetActive(false);
		target.SetActive(true);
	}
}
