/*
 * Counts timer seconds down from each enable, skipping paused frames, then sets the root player
 * weapon's addatk to zero and deactivates itself.
 */
using UnityEngine;

public class CTimerEmit : MonoBehaviour {
	
	public float timer = 1.0f;
	private float _timer; 
	
	// Use this for initialization
	void Start () {
		_timer = timer; 
	}
	
	// Update is called once per frame
	void Update () {

		if(CPlayerData.Instance.ispause)
		{
			return; 
		}

		if(_timer > 0)
		{
			_timer -= Time.deltaTime; 
			
		}
		else{
			CPlayerController player = transform.root.GetComponent<CPlayerController>();  
			
			player.weaponecollision.addatk = 0; 
			
			gameObject.SetActive(false);
			
		}
	}
	
	void OnEnable()
	{
		_timer = timer; 
	}
}
