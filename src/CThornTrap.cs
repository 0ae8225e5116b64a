/*
 * Drives a trap's body animation. It starts in Start when the Trigger/Active child is missing or
 * inactive, or when a Player enters the trigger. After that, unless hidetime is zero or less, it
 * replays waittime seconds after each stop. Time is counted in milliseconds as system clock ticks
 * divided by 10000. While paused, the animation is disabled and the time stamp keeps being reset,
 * so paused time does not count.
 */
using UnityEngine;

public class CThornTrap : InterfaceTrap {

	private Transform body;

	private bool isfixed;
	
	private long starttime;

	private AnimationState anistate;

	private Animation ani; 

	private bool prevstate = true; 
	
	void Start () 
	{
		body = transform.FindChild("Body");
		
		if(hidetime <= 0)
		{
			isfixed = true;
		}
		
		ani = body.GetComponent<Animation>(); 
		
		anistate = ani["Hurdle04 02"];
		
		anistate.speed = speed; 

		if(transform.FindChild("Trigger").FindChild("Active") == null || transform.FindChild("Trigger").FindChild("Active").gameObject.active == false)
		{
			isactivity = true; 
			body.GetComponent<Animation>().Play();
		}
	}

	void Update () 
	{
		if(CPlayerData.Instance.ispause)
		{
			ani = body.GetComponent<Animation>(); 
			ani.enabled = false; 
			starttime = System.DateTime.Now.Ticks/10000;
			return; 
		}
		
		if(ani.enabled == false)
			ani.enabled = true; 
		
		if(isactivity)
		{
			// On the frame the animation stops, the countdown restarts at waittime in
			// milliseconds; for example, 1.5 becomes 1500.
			if(anistate.enabled == false && prevstate == true)
			{
				currenttimer = (long)(waittime * 1000); 
				starttime = System.DateTime.Now.Ticks/10000;
			}
			if(isfixed == false)
			{
				if(anistate.enabled == false)
				{
					if(currenttimer > 0)
					{
						// The time elapsed since the previous frame's stamp is subtracted, then the
						// stamp is refreshed.
						currenttimer -= System.DateTime.Now.Ticks/10000 - starttime;
						starttime = System.DateTime.Now.Ticks/10000;
					}else{
						
						body.GetComponent<Animation>().Play();
					}
				}
			}
		}
		prevstate = anistate.enabled; 
	}

	public override void active ()
	{
	}

	public override void deactive ()
	{
	}

	void OnTriggerEnter(Collider collider)
	{
		if(collider.tag.Equals("Player"))
		{
			isactivity = true; 

			body.GetComponent<Animation>().Play();
		}
	}
}
