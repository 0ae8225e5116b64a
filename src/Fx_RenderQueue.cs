using UnityEngine;

public class Fx_RenderQueue : MonoBehaviour
{
	public int m_RenderQueue = 3000;

	void Start ()
	{
		MeshRenderer alMr;
		Transform[] allChildren = GetComponentsInChildren<Transform>();
		
		foreach (Transform child in allChildren) 
		{
			alMr = child.gameObject.GetComponent<MeshRenderer>();
			if(alMr != null)
			{
				if(alMr.sharedMaterial != null){
				alMr.sharedMaterial.renderQueue = m_RenderQueue;
				}
			}
		}

	}

}
