/*
 * Runs a platform that fades away and comes back. A player contact starts a wait, after which the
 * sprite fades out and its Body collider becomes a trigger; after a second wait it fades in and
 * turns solid again. Timing uses wall-clock milliseconds, and starttime is refreshed every frame
 * so each frame subtracts only its own elapsed time.
 */
using UnityEngine;

public class CComponentGround : MonoBehaviour {

	public bool startOnAwake;

	public float waittimer = 2;
	
	public float generatortimer = 2;

	public float speed = 1;

	private long currenttime;
	private long starttime;
	private long alphatime;
	private long generatortime;
	
	private float alpha = 1;
	
	private bool isactvitiy;
	
	private bool isfixed;
	
	public SpriteRenderer spriterender;
	
	private Color colors;

	private Transform body;

	private int state;
	// Use this for initialization
	void Start () {
		colors = spriterender.color;

		if(generatortimer == 0)
		{
			isfixed = true;
		}

		isactvitiy = startOnAwake;
		
		body = transform.FindChild("Body");
		
		currenttime = (long) (waittimer * 1000);
		
		// DateTime ticks are 100 ns, so dividing by 10,000 gives milliseconds.
		alphatime = System.DateTime.Now.Ticks / (10 * 1000);
		starttime = System.DateTime.Now.Ticks / (10 * 1000);
	}
	
	// Update is called once per frame
	void Update () {
		
		// As in the cannon, starttime is moved on while paused, so the pause time is not taken off
		// the countdown.
		if(CPlayerData.Instance.ispause)
		{
			starttime = System.DateTime.Now.Ticks / (10 * 1000);
			return;
		}

		if(isactvitiy)
		{
			if(state == 0){
				
				if(currenttime > 0){
					// Example: waittimer 2 gives 2000 ms; at about 16 ms a frame, the wait ends
					// after roughly 125 frames.
					currenttime -= System.DateTime.Now.Ticks / (10) / 1000 - starttime;
				}
				else
				{
					if(alpha > 0)
					{
						// At speed 1, alpha drops 0.1 a second, so the fade takes about 10 seconds.
						alpha -= Time.deltaTime * 0.1f * speed;
						colors.a = alpha;
						spriterender.color = colors;
					}
					else
					{
						alpha = 0;
						state = 1;
						colors.a = 0;
						spriterender.color = colors;
						
						if(body.GetComponent<BoxCollider>() != null)
						{
							body.GetComponent<BoxCollider>().isTrigger = true;
						}
						
						currenttime = (long) (generatortimer * 1000);
					}

					// With generatortimer 0, isfixed switches the object off on the first frame
					// after the wait, when only one fade step has run.
					if(isfixed)
					{
						gameObject.SetActive(false);
					}					
				}
				
			}
			else if(state == 1)
			{
				
				if(currenttime > 0){
					currenttime -= System.DateTime.Now.Ticks / (10 * 1000) - starttime;
				}
				else
				{
					if(alpha < 1)
					{
						alpha += Time.deltaTime * 0.1f * speed;							
						colors.a = alpha;
						spriterender.color = colors;
					}
					else
					{
						if(body.GetComponent<BoxCollider>() != null)
						{
							body.GetComponent<BoxCollider>().isTrigger = false;
						}
						
						currenttime = (long) (waittimer * 1000);
						
						alpha = 1;
						colors.a = alpha;
						
						state = 0;
						spriterender.color = colors;
						
						// Without startOnAwake the platform goes idle after one cycle and waits
						// for the player again; with it, the cycle repeats.
						if(!startOnAwake)
						{
							isactvitiy = false;
						}
					}

				}
			}
		}
		
		starttime = System.DateTime.Now.Ticks / (10 * 1000);
		
	}
	
	void OnCollisionStay(Collision coll)
	{
		if(!isactvitiy)
		{
			if(coll.transform.tag.Equals("Player"))
			{
				//바닥이 어느정도 아래로 내려가있으면 작동
				if(coll.transform.root.FindChild("bottom").position.y > transform.FindChild("point").position.y)
				{
					// The wait is reset to full and the clock restarted, so earlier idle time is
					// not counted.
					isactvitiy = true;
					currenttime = (long) (waittimer * 1000);
					
					starttime = System.DateTime.Now.Ticks / (10 * 1000);
				}
			}
		}
		
	}
	
	void OnTriggerStay(Collider coll)
	{
		if(!isactvitiy)
		{
			if(coll.transform.tag.Equals("Player"))
			{
				//바닥이 어느정도 아래로 내려가있으면 작동
				if(coll.transform.root.FindChild("bottom").position.y > transform.FindChild("point").position.y)
				{
					// Same start test for contacts that arrive as trigger events.
					isactvitiy = true;
					currenttime = (long) (waittimer * 1000);
					
					starttime = System.DateTime.Now.Ticks / (10 * 1000);
				}
			}
		}
		
	}
}
