/*
 * Launches pooled items while the player stays in this trigger. After an initial delay of
 * starttime seconds, and then every reloadtime seconds, the first inactive child of the pool is
 * moved to Body/point, activated, made dynamic and pushed by a force. Each frame subtracts the
 * wall-clock milliseconds since the last frame, and the countdown freezes while the game is paused
 * or the player is away.
 */
using UnityEngine;

public class CSummonItem : MonoBehaviour {

	public enum WeaponeType
	{
		MoveTowards = 0,
		Lerp
	}


	private bool isActive;

	public GameObject item;

	public CSummonItem.WeaponeType Type;

	private Color colors;

	private int hitpoint;

	private bool isHit;

	private bool isSudie;

	private long currenttimer2;
	private long currenttimer;
	private long starttimer;
	private long endtimer;
	private float delta;

	private Transform body;

	private Transform pool;

	private int state;
	
	public Vector3 direction = new Vector3(1,0,0);

	public float reloadtime = 1;
	public float starttime = 1;
	// Use this for initialization
	void Start ()
	{
		state = 0;
		body = transform.FindChild("Body");
		colors = new Color(1,1,1,1);
		currenttimer = (long) (starttime * 1000);
		
		starttimer = System.DateTime.Now.Ticks / (10 * 1000);
		
		// The pool is the child named after item under 'Copyed' on item's root object.
		pool = item.transform.root.FindChild("Copyed").FindChild(item.name);
	}
	
	void Update ()
	{
		if(CPlayerData.Instance.ispause)
		{
			starttimer = System.DateTime.Now.Ticks / (10 * 1000);
			return;
		}
		
		if(isActive)
		{
			if(state == 0)
			{
				if(currenttimer > 0){
					currenttimer -= System.DateTime.Now.Ticks / (10 * 1000) - starttimer;
				}else{
					state = 1;
					currenttimer = (long) (reloadtime * 1000);
				}
				
			}else if(state == 1)
			{

				if(currenttimer > 0){
					currenttimer -= System.DateTime.Now.Ticks / (10 * 1000) - starttimer;
				}
				else
				{
					// If every pooled child is active, nothing fires and the timer stays spent, so
					// a shot goes out on the first frame a child comes free.
					for(int i = 0; i < pool.childCount; ++i)
					{
						//사용되지 않는거 찾음
						if(pool.GetChild(i).gameObject.activeInHierarchy == false)
						{
							pool.GetChild(i).gameObject.transform.position = body.FindChild("point").position;
							pool.GetChild(i).gameObject.SetActive(true);
							pool.GetChild(i).GetComponent<Rigidbody>().isKinematic = false;
							
							if(Type == CSummonItem.WeaponeType.Lerp)
							{
								// With the default direction (1,0,0), both types push with force
								// (-500, 0, 0), toward negative x; Lerp also adds 500 times
								// direction.y on the y axis.
								pool.GetChild(i).GetComponent<Rigidbody>().AddForce(-500 * direction.x, 500 * direction.y, 0);
							}
							else
							{
								pool.GetChild(i).GetComponent<Rigidbody>().AddForce(-500 * direction.x, 0, 0);
							}
							
							
							
							currenttimer = (long) (reloadtime * 1000);
							
							if(transform.FindChild("Body/Sound") != null)
							{
								transform.FindChild("Body/Sound/Cannon").GetComponent<AudioSource>().Play();
							}
							
							break;
							
						}
					}
					
				}

			}
		}
		
		starttimer = System.DateTime.Now.Ticks / (10 * 1000);
	}
	
	void OnTriggerStay(Collider collider)
	{
		if(!isActive && collider.tag.Equals("Player"))
		{
			isActive = true;
		}
	}
	
	void OnTriggerExit(Collider collider)
	{
		if(isActive && collider.tag.Equals("Player"))
		{
			isActive = false;
		}
	}
}
