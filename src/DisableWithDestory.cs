/*
 * Destroys its game object whenever this component is disabled.
 */
using UnityEngine;

public class DisableWithDestory : MonoBehaviour {

	void OnDisable()
	{
		Destroy (gameObject);
	}
}
