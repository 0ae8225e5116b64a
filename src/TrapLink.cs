/*
 * Links this object to the InterfaceTrap that holds its settings.
 */
using UnityEngine;

public class TrapLink : MonoBehaviour {

	public InterfaceTrap trapInfo;
}
