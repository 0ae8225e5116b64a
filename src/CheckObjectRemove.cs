/*
 * Tracks objects that must be removed: IsEmpty reports true when the list is empty or every entry
 * is destroyed or inactive, and clearList empties the list.
 */
using UnityEngine;
using System.Collections.Generic;

public class CheckObjectRemove : MonoBehaviour {

	//지워야할 오브젝트
	public List<GameObject> removeTargets = new List<GameObject>();

	private bool isEmpty = true;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void clearList()
	{

		removeTargets.Clear();
		
		isEmpty = true;
	}

	public bool IsEmpty()
	{
		if(removeTargets.Count <= 0)
		{
			isEmpty = true;
			return isEmpty;
		}
		
		for(int i = 0; i < removeTargets.Count; i++)
		{
			// A destroyed GameObject compares equal to null in Unity, so it counts as removed.
			if(removeTargets[i] != null && removeTargets[i].gameObject.active)
			{
				isEmpty = false;
				return isEmpty;
			}
		}
		
		return true;
	}
}
