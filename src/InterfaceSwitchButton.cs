/*
 * Fields shared by switch buttons, including the map object each one controls.
 */
using UnityEngine;

public abstract class InterfaceSwitchButton : MonoBehaviour {

	public bool isActivity;
	public float waittime;
	public long starttime;
	public long currenttime;
	public InterfaceMapObject objectItem;
}
