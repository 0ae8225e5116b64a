using UnityEngine;

public class CPlayerMeleeArea : MonoBehaviour {


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Both contact handlers only filter on the "Enemy" tag and take no action yet, so hits inside
    /// the melee area currently have no effect.
    /// </summary>
    void OnTriggerStay2D(Collider2D collider) {
        if (collider.tag.Equals("Enemy")) {
        }
    }
    
    void OnCollisionStay2D(Collision2D coll) {
        if (coll.transform.tag.Equals("Enemy")) {
        }
    }
}
