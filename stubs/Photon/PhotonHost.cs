// Stand-in for Photon PUN classic, host side: what the other phones and the server do. Used only by example/ and tests/.
using UnityEngine;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public static class PhotonHost
{
	/// <summary>When set, ConnectUsingSettings answers OnFailedToConnectToPhoton.</summary>
	public static bool refuseConnect;

	/// <summary>Another phone joins the room this phone is in; OnPhotonPlayerConnected arrives on the next frame.</summary>
	public static PhotonPlayer AddPlayer(string nickName, Hashtable customProperties = null)
	{
		Room room = PhotonNetwork.currentRoom;
		if (room == null) throw new System.InvalidOperationException("PhotonHost.AddPlayer: this phone is not in a room");
		PhotonPlayer p = NewPlayer(nickName, customProperties);
		room.Add(p);
		PhotonNetwork.Later(() => PhotonNetwork.Send("OnPhotonPlayerConnected", p));
		return p;
	}

	/// <summary>That phone leaves: its objects go, OnPhotonPlayerDisconnected arrives on the next frame.</summary>
	public static void RemovePlayer(PhotonPlayer p)
	{
		int id = p.ID;
		PhotonNetwork.DestroyWhere(v => v.ownerId == id || v.phoneId == id);
		if (p.room != null) p.room.Remove(p);
		PhotonNetwork.Later(() => PhotonNetwork.Send("OnPhotonPlayerDisconnected", p));
	}

	/// <summary>A room made by another phone, listed in the lobby; its maker is in it as master client.</summary>
	public static Room AddRoom(string roomName, string makerNickName, Hashtable customProperties, int maxPlayers = 2, Hashtable makerProperties = null)
	{
		RoomOptions options = new RoomOptions() { MaxPlayers = (byte)maxPlayers, CustomRoomProperties = customProperties };
		if (customProperties != null) {
			options.CustomRoomPropertiesForLobby = new string[customProperties.Count];
			int i = 0;
			foreach (object key in customProperties.Keys) options.CustomRoomPropertiesForLobby[i++] = key.ToString();
		}
		Room room = new Room(roomName, options);
		room.Add(NewPlayer(makerNickName, makerProperties));
		PhotonNetwork.rooms.Add(room);
		return room;
	}

	/// <summary>The copy on this phone of player p's networked prefab (p must be in this phone's room): new view ids owned by p.</summary>
	public static GameObject Instantiate(PhotonPlayer p, string prefabName, Vector3 position, Quaternion rotation)
	{
		return PhotonNetwork.Spawn(Resources.Load<GameObject>(prefabName), p.ID, 0, null, position, rotation);
	}

	public static void Reset()
	{
		refuseConnect = false;
		PhotonNetwork.automaticallySyncScene = false;
		PhotonNetwork.connectionStateDetailed = ClientState.PeerCreated;
		PhotonNetwork.localPlayer = new PhotonPlayer("");
		PhotonNetwork.rooms.Clear();
		PhotonNetwork.currentRoom = null;
		PhotonNetwork.views.Clear();
		PhotonNetwork.instantiated.Clear();
		PhotonNetwork.pending.Clear();
		PhotonNetwork.handler = null;
	}

	static PhotonPlayer NewPlayer(string nickName, Hashtable customProperties)
	{
		PhotonPlayer p = new PhotonPlayer(nickName);
		if (customProperties != null)
			foreach (System.Collections.Generic.KeyValuePair<object, object> e in customProperties) p.CustomProperties[e.Key] = e.Value;
		return p;
	}
}
