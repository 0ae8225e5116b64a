using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Boss whose behaviour is delegated to phase objects. Only the active phases get trigger events.
/// </summary>
public class CBossController : InterfaceNonePlayer {

	public InterfaceBossPhase[] phase;		//갖고있어야할 주요 포인트, 속성, 순서를 손쉽게 바꾸기위해 배열처리.. 
	
	private int hitpoint;

	public float speed = 1.0f; 
	
	public int bulletdamage = 1; 			//총알 맞았을때 대미지 ..
	
	private int phasestate;
	
	public CShowHitPoint hpbar; 		//canvas를통해 ui에서 hp를 나타나게한다.
	public List<GameObject> deactivity;
	
	// Use this for initialization
	void Start () {
		hitpoint = maxhitpoint; 
	}
	
	// Update is called once per frame
	void Update () {
		if(transform.FindChild("Effect").gameObject.active == true)
		{	
			if(transform.FindChild("Effect").GetComponent<ParticleSystem>().time > 1.0f)
			{	
				transform.FindChild("Effect").gameObject.SetActive(false);
			}
		}
	}	
	
	void OnTriggerEnter(Collider collider)
	{
		for(int i=0; i<phase.Length; i++)
		{
			if(phase[i].gameObject.active)
				phase[i].TriggerEnter(collider, ref hitpoint);
		}
	}
	
	void OnTriggerExit(Collider collider)
	{
		for(int i=0; i<phase.Length; i++)
		{
			if(phase[i].gameObject.active)
				phase[i].TriggerExit(collider, ref hitpoint);
		}
	}
	
	void OnTriggerStay(Collider collider)
	{	
		for(int i=0; i<phase.Length; i++)
		{
			if(phase[i].gameObject.active)
				phase[i].TriggerStay(collider, ref hitpoint);
		}
	}

	public override void addBuff(int i)
	{
	}
	
	public override void addDeBuff(int i)
	{
	}
	
	public override void reset()
	{
	}

	public override void hit(int i, float x, float s, float r)
	{
		hitpoint -= i; 

		transform.FindChild("Effect").gameObject.SetActive(true);
			
		hpbar.changeHitPoint(maxhitpoint, hitpoint); 		
		
		float per = ((float)hitpoint/(float)maxhitpoint) * 100.0f; 

		// Example: 300 of 1000 is 30%. A cut of 30 or higher moves to the next phase. Only one
		// phase advances per hit, and the last phase stays until the boss falls.
		if(phasestate < phase.Length - 1 && (int)per <= phase[phasestate].phaseCutHitPointPercent)
		{
			phase[phasestate].gameObject.SetActive(false);
			phasestate++; 
			phase[phasestate].gameObject.SetActive(true);
		}
		
		// At zero hit points the linked objects and the boss are deactivated.
		if(hitpoint <= 0)
		{
			for(int j=0; j<deactivity.Count; j++)
			{
				deactivity[j].gameObject.SetActive(false); 
			}
			gameObject.SetActive(false);
		}
	}
	
	public override int getHitPoint()
	{
		return hitpoint; 
	}
}
