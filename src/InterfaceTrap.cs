/*
 * Base for traps: shared damage, timing and motion fields, with abstract active and deactive
 * methods for subclasses.
 */
using UnityEngine;

public abstract class InterfaceTrap : MonoBehaviour {

	public int damage;
	public bool isactivity;
	public float waittime;
	public float hidetime;
	public long waittimer;
	public long currenttimer;
	public float gravity = 1f;
	public float speed = 1f;

	public abstract void active();

	public abstract void deactive();
}
