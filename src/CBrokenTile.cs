/*
 * Destroys the tile when an enemy, or an enemy bullet named AxeColl, touches it, first spawning an
 * active copy of the effects object; the collision and trigger handlers apply the same test, so
 * either kind of collider breaks it.
 */
using UnityEngine;

public class CBrokenTile : MonoBehaviour {

	public GameObject effects;

	private void OnCollisionStay(Collision coll)
	{
		if(coll.transform.tag.Equals("Enemy")){
			GameObject go = Instantiate(effects);
			
			// The copy goes to the effects object's own position, not the tile's.
			go.transform.position = effects.transform.position;
			
			go.SetActive(true);
			
			Destroy (gameObject);
		}else if(coll.transform.tag.Equals("EnemyBullet")
		         && coll.transform.name.Equals("AxeColl")){
			
			
			GameObject go = Instantiate(effects);
			
			go.transform.position = effects.transform.position;
			
			go.SetActive(true);
			
			Destroy (gameObject);
		}
	}
	void OnTriggerStay(Collider collider)
	{
		if(collider.tag.Equals("Enemy")){
			GameObject go = Instantiate(effects);
			
			go.transform.position = effects.transform.position;
			
			go.SetActive(true);
			
			Destroy (gameObject);
		}else if(collider.tag.Equals("EnemyBullet")
		         && collider.name.Equals("AxeColl")){
		
			
			GameObject go = Instantiate(effects);
			
			go.transform.position = effects.transform.position;
			
			go.SetActive(true);
			
			Destroy (gameObject);
		}
	}
}
