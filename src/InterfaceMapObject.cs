/*
 * Base for map objects that switchControll drives with an integer.
 */
using UnityEngine;

public abstract class InterfaceMapObject : MonoBehaviour {

	public int state;

	public abstract void switchControll(int i);
}
