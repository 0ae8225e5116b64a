// Stand-in for Photon PUN classic: PhotonView, the PunRPC attribute and Photon.MonoBehaviour.
using System;

public class PhotonView : UnityEngine.MonoBehaviour
{
	public int viewIdField;
	public int ownerId;
	/// <summary>Stand-in only: the actor whose phone holds this copy (0: this phone).</summary>
	public int phoneId;

	public int viewID { get { return viewIdField; } }

	public bool isMine {
		get {
			if (ownerId == 0) return PhotonNetwork.isMasterClient;
			return ownerId == (phoneId != 0 ? phoneId : PhotonNetwork.player.ID);
		}
	}

	public void RPC(string methodName, PhotonTargets target, params object[] parameters)
	{
		PhotonNetwork.RPC(this, methodName, target, parameters);
	}
}

[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute { }

namespace Photon
{
	public class MonoBehaviour : UnityEngine.MonoBehaviour { }
}
