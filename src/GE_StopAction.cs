/*
 * While StopAction is true, each instance adds exactly one to the global GameEvent.stopAction
 * count, and it takes that one back when it is destroyed.
 */
using UnityEngine;

public class GE_StopAction : MonoBehaviour {

	private bool stopAction = false;
	
	public bool StopAction{
		get{ return stopAction; }
		set{
			// Comparing first stops repeated sets from counting twice, which keeps increments and
			// decrements paired.
			if(stopAction != value)
			{
				stopAction = value;
				if(value == true){
					GameEvent.stopAction+=1;
				}else{
					GameEvent.stopAction-=1;
				}
			}
		}
	}
	
	void OnDestroy()
	{
		StopAction = false;
	}
}
