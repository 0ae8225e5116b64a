/*
 * Abstract base for objects that carry timing and movement fields and must implement active and
 * deactive.
 */
using UnityEngine;

public abstract class CBaseObject : MonoBehaviour {

	public float waittime;
	public bool isActive;
	public long currenttimer;
	public float activetimer;
	public Vector3 direction;
	public float movespeed = 1f;

	public abstract void active();

	public abstract void deactive();
}
