// Stand-in for Photon PUN classic: PhotonNetwork as an in-process server. Rooms, players, views and
// RPCs live in this process; server answers and remote RPCs arrive on the next frame, as PUN's
// callbacks sent to every active MonoBehaviour. Nothing contacts a real server.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public enum ConnectionState { Disconnected, Connecting, Connected, Disconnecting, InitializingApplication }

public enum ClientState { PeerCreated, ConnectingToMasterserver, ConnectedToMaster, JoinedLobby, Joining, Joined, Leaving, Disconnecting, Disconnected }

public enum PhotonTargets { All, Others }

public enum DisconnectCause { ExceptionOnConnect = 1023 }

public static class PhotonNetwork
{
	public static bool automaticallySyncScene;
	public static ClientState connectionStateDetailed { get; internal set; }

	internal static PhotonPlayer localPlayer = new PhotonPlayer("");
	internal static List<Room> rooms = new List<Room>();
	internal static Room currentRoom;
	internal static List<PhotonView> views = new List<PhotonView>();
	internal static List<GameObject> instantiated = new List<GameObject>();
	internal static List<Action> pending = new List<Action>();
	internal static PhotonHandler handler;

	public static PhotonPlayer player { get { return localPlayer; } }
	public static string playerName { get { return localPlayer.NickName; } set { localPlayer.NickName = value; } }
	/// <summary>
	/// Gives the fixed text "in-process" when connected, where PUN gives the real server address.
	/// </summary>
	public static string ServerAddress { get { return connected ? "in-process" : string.Empty; } }

	public static ConnectionState connectionState {
		get {
			switch (connectionStateDetailed) {
			case ClientState.PeerCreated:
			case ClientState.Disconnected: return ConnectionState.Disconnected;
			case ClientState.ConnectingToMasterserver: return ConnectionState.Connecting;
			case ClientState.Disconnecting: return ConnectionState.Disconnecting;
			default: return ConnectionState.Connected;
			}
		}
	}

	public static bool connected {
		get { return connectionState == ConnectionState.Connected; }
	}

	public static Room room { get { return connectionStateDetailed == ClientState.Joined ? currentRoom : null; } }

	public static bool isMasterClient { get { return room != null && localPlayer.IsMasterClient; } }

	public static PhotonPlayer[] otherPlayers {
		get {
			if (room == null) return new PhotonPlayer[0];
			List<PhotonPlayer> others = new List<PhotonPlayer>(currentRoom.players);
			others.Remove(localPlayer);
			others.Sort((a, b) => a.ID.CompareTo(b.ID));
			return others.ToArray();
		}
	}

	/// <summary>
	/// gameVersion is ignored here; PUN uses it to keep clients of different versions apart.
	/// </summary>
	public static bool ConnectUsingSettings(string gameVersion)
	{
		if (connectionStateDetailed != ClientState.PeerCreated && connectionStateDetailed != ClientState.Disconnected) {
			Debug.LogWarning("ConnectUsingSettings() failed. Can only connect while in state 'Disconnected'. Current state: " + connectionStateDetailed);
			return false;
		}
		connectionStateDetailed = ClientState.ConnectingToMasterserver;
		Later(() => {
			if (connectionStateDetailed != ClientState.ConnectingToMasterserver) return;
			if (PhotonHost.refuseConnect) {
				connectionStateDetailed = ClientState.PeerCreated;
				Send("OnFailedToConnectToPhoton", DisconnectCause.ExceptionOnConnect);
				return;
			}
			// Success goes straight to JoinedLobby with no callback, unlike PUN, which sends
			// OnConnectedToMaster or OnJoinedLobby.
			connectionStateDetailed = ClientState.JoinedLobby;
		});
		return true;
	}

	public static bool JoinLobby()
	{
		if (connectionStateDetailed != ClientState.ConnectedToMaster) return false;
		// The lobby is joined at once and OnJoinedLobby is never sent, unlike PUN, which answers
		// later with that callback.
		connectionStateDetailed = ClientState.JoinedLobby;
		return true;
	}

	public static void Disconnect()
	{
		if (currentRoom != null) Leave();
		pending.Clear();
		bool wasConnected = connectionStateDetailed != ClientState.PeerCreated && connectionStateDetailed != ClientState.Disconnected;
		connectionStateDetailed = ClientState.PeerCreated;
		if (wasConnected) Later(() => Send("OnDisconnectedFromPhoton", null));
	}

	public static RoomInfo[] GetRoomList()
	{
		List<RoomInfo> list = new List<RoomInfo>();
		if (!connected) return list.ToArray();
		foreach (Room r in rooms)
			if (r.IsVisible) list.Add(r.ForLobby());
		return list.ToArray();
	}

	/// <summary>
	/// typedLobby is ignored in this stub; PUN creates the room in that lobby.
	/// </summary>
	public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
	{
		if (!OnMaster("CreateRoom")) return false;
		if (roomName == null) roomName = Guid.NewGuid().ToString();
		if (roomOptions == null) roomOptions = new RoomOptions();
		connectionStateDetailed = ClientState.Joining;
		Later(() => {
			if (FindRoom(roomName) != null) {
				connectionStateDetailed = ClientState.JoinedLobby;
				Send("OnPhotonCreateRoomFailed", new object[] { (short)32766, "A game with the specified id already exist." });
				return;
			}
			Room r = new Room(roomName, roomOptions);
			rooms.Add(r);
			Enter(r);
			Send("OnCreatedRoom", null);
			Send("OnJoinedRoom", null);
		});
		return true;
	}

	public static bool JoinRoom(string roomName)
	{
		if (!OnMaster("JoinRoom")) return false;
		connectionStateDetailed = ClientState.Joining;
		Later(() => {
			Room r = FindRoom(roomName);
			if (r == null || !r.IsOpen || r.IsFull) {
				connectionStateDetailed = ClientState.JoinedLobby;
				object[] cause = r == null ? new object[] { (short)32758, "Game does not exist" }
					: !r.IsOpen ? new object[] { (short)32764, "Game closed" } : new object[] { (short)32765, "Game full" };
				Send("OnPhotonJoinRoomFailed", cause);
				return;
			}
			Enter(r);
			Send("OnJoinedRoom", null);
		});
		return true;
	}

	public static bool JoinRandomRoom()
	{
		if (!OnMaster("JoinRandomRoom")) return false;
		connectionStateDetailed = ClientState.Joining;
		Later(() => {
			Room found = null;
			foreach (Room r in rooms)
				if (r.IsVisible && r.IsOpen && !r.IsFull) { found = r; break; }
			if (found == null) {
				connectionStateDetailed = ClientState.JoinedLobby;
				Send("OnPhotonRandomJoinFailed", new object[] { (short)32760, "No match found" });
				return;
			}
			Enter(found);
			Send("OnJoinedRoom", null);
		});
		return true;
	}

	/// <summary>
	/// The state changes at once and no OnLeftRoom is sent, unlike PUN, which leaves through the
	/// server and then calls OnLeftRoom.
	/// </summary>
	public static bool LeaveRoom()
	{
		if (currentRoom == null) return false;
		Leave();
		connectionStateDetailed = ClientState.JoinedLobby;
		return true;
	}

	/// <summary>
	/// Properties change only on the local player; PUN also sends them to the room and calls
	/// OnPhotonPlayerPropertiesChanged.
	/// </summary>
	public static void SetPlayerCustomProperties(Hashtable customProperties)
	{
		if (customProperties == null) return;
		foreach (KeyValuePair<object, object> p in customProperties) {
			if (p.Value == null) localPlayer.CustomProperties.Remove(p.Key);
			else localPlayer.CustomProperties[p.Key] = p.Value;
		}
	}

	/// <summary>
	/// group is ignored here; PUN uses it as the interest group of the new object.
	/// </summary>
	public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group)
	{
		if (room == null) {
			Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Client should be in a room. Current connectionStateDetailed: " + connectionStateDetailed);
			return null;
		}
		GameObject prefab = Resources.Load<GameObject>(prefabName);
		if (prefab == null) {
			Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Verify the Prefab is in a Resources folder (and not in a subfolder)");
			return null;
		}
		return Spawn(prefab, localPlayer.ID, 0, null, position, rotation);
	}

	public static void DestroyAll()
	{
		if (!isMasterClient) {
			Debug.LogError("Couldn't call DestroyAll() as only the master client is allowed to call this.");
			return;
		}
		DestroyWhere(v => true);
	}

	static bool OnMaster(string what)
	{
		if (connectionStateDetailed == ClientState.JoinedLobby || connectionStateDetailed == ClientState.ConnectedToMaster) return true;
		Debug.LogError(what + " failed. Client is not on Master Server or not yet ready to call operations. Wait for callback: OnJoinedLobby or OnConnectedToMaster. State: " + connectionStateDetailed);
		return false;
	}

	internal static Room FindRoom(string roomName)
	{
		foreach (Room r in rooms)
			if (r.Name == roomName) return r;
		return null;
	}

	static void Enter(Room r)
	{
		r.Add(localPlayer);
		currentRoom = r;
		connectionStateDetailed = ClientState.Joined;
	}

	static void Leave()
	{
		DestroyWhere(v => true);
		currentRoom.Remove(localPlayer);
		localPlayer.ID = -1;
		if (currentRoom.players.Count == 0) rooms.Remove(currentRoom);
		currentRoom = null;
	}

	internal static void DestroyWhere(Predicate<PhotonView> match)
	{
		foreach (GameObject go in instantiated.ToArray()) {
			if (go == null) { instantiated.Remove(go); continue; }
			PhotonView v = go.GetComponentInChildren<PhotonView>(true);
			if (v != null && match(v)) {
				instantiated.Remove(go);
				UnityEngine.Object.Destroy(go);
			}
		}
	}

	internal static GameObject Spawn(GameObject prefab, int ownerId, int phoneId, int[] viewIds, Vector3 position, Quaternion rotation)
	{
		PhotonView[] pvs = prefab.GetComponentsInChildren<PhotonView>(true);
		PhotonPlayer owner = null;
		if (currentRoom != null)
			foreach (PhotonPlayer p in currentRoom.players)
				if (p.ID == ownerId) owner = p;
		int[] old = new int[pvs.Length * 3];
		for (int i = 0; i < pvs.Length; i++) {
			old[i * 3] = pvs[i].viewIdField; old[i * 3 + 1] = pvs[i].ownerId; old[i * 3 + 2] = pvs[i].phoneId;
			pvs[i].viewIdField = viewIds != null ? viewIds[i] : ownerId * 1000 + (owner != null ? ++owner.lastViewSubId : i + 1);
			pvs[i].ownerId = ownerId;
			pvs[i].phoneId = phoneId;
		}
		GameObject go = UnityEngine.Object.Instantiate(prefab, position, rotation);
		for (int i = 0; i < pvs.Length; i++) {
			pvs[i].viewIdField = old[i * 3]; pvs[i].ownerId = old[i * 3 + 1]; pvs[i].phoneId = old[i * 3 + 2];
		}
		instantiated.Add(go);
		foreach (PhotonView v in go.GetComponentsInChildren<PhotonView>(true))
			if (!views.Contains(v)) views.Add(v);
		return go;
	}

	internal static void RPC(PhotonView view, string methodName, PhotonTargets target, object[] parameters)
	{
		if (room == null) {
			Debug.LogWarning("RPCs can only be sent in rooms. Call of \"" + methodName + "\" gets executed locally only, if at all.");
			return;
		}
		if (view.viewID == 0) {
			Debug.LogError("Illegal view ID:0 method: " + methodName + " GO:" + view.gameObject.name);
			return;
		}
		if (target == PhotonTargets.All) Execute(view, methodName, parameters);
		int id = view.viewID;
		Later(() => {
			foreach (PhotonView v in views.ToArray())
				if (v != null && v != view && v.viewID == id) Execute(v, methodName, parameters);
		});
	}

	internal static void Execute(PhotonView view, string methodName, object[] parameters)
	{
		if (parameters == null) parameters = new object[0];
		bool found = false;
		foreach (UnityEngine.MonoBehaviour mb in view.GetComponents<UnityEngine.MonoBehaviour>()) {
			if (mb == null) continue;
			foreach (MethodInfo m in mb.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) {
				if (m.Name != methodName || m.GetCustomAttributes(typeof(PunRPC), true).Length == 0) continue;
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length != parameters.Length) continue;
				object[] args = new object[ps.Length];
				bool fits = true;
				for (int i = 0; i < ps.Length && fits; i++) fits = Convert(parameters[i], ps[i].ParameterType, out args[i]);
				if (!fits) continue;
				found = true;
				try {
					object r = m.Invoke(mb, args);
					if (r is System.Collections.IEnumerator) mb.StartCoroutine((System.Collections.IEnumerator)r);
				} catch (TargetInvocationException e) {
					Debug.LogException(e.InnerException ?? e);
				}
			}
		}
		if (!found)
			Debug.LogError("PhotonView with ID " + view.viewID + " has no method \"" + methodName + "\" marked with the [PunRPC](C#) or @PunRPC(JS) property! Args: " + parameters.Length);
	}

	static bool Convert(object value, Type type, out object result)
	{
		result = value;
		if (value == null) return !type.IsValueType;
		if (type.IsInstanceOfType(value)) return true;
		if (type.IsEnum && value.GetType() == Enum.GetUnderlyingType(type)) { result = Enum.ToObject(type, value); return true; }
		if (value.GetType().IsEnum && type == Enum.GetUnderlyingType(value.GetType())) { result = System.Convert.ChangeType(value, type); return true; }
		return false;
	}

	internal static void Later(Action a)
	{
		if (handler == null) {
			GameObject go = new GameObject("PhotonMono");
			UnityEngine.Object.DontDestroyOnLoad(go);
			handler = go.AddComponent<PhotonHandler>();
		}
		pending.Add(a);
	}

	internal static void Dispatch()
	{
		Action[] now = pending.ToArray();
		pending.Clear();
		foreach (Action a in now) a();
	}

	/// <summary>Sends a PUN callback to every GameObject with an active MonoBehaviour, as PUN's SendMonoMessage does.</summary>
	internal static void Send(string methodName, object parameter)
	{
		HashSet<GameObject> targets = new HashSet<GameObject>();
		foreach (UnityEngine.MonoBehaviour mb in UnityEngine.Object.FindObjectsOfType<UnityEngine.MonoBehaviour>())
			targets.Add(mb.gameObject);
		foreach (GameObject go in targets) {
			if (go == null) continue;
			if (parameter == null) go.SendMessage(methodName, SendMessageOptions.DontRequireReceiver);
			else go.SendMessage(methodName, parameter, SendMessageOptions.DontRequireReceiver);
		}
	}
}

/// <summary>PUN's own object that runs the network each frame: here it delivers the answers and remote RPCs queued since the last frame.</summary>
public class PhotonHandler : UnityEngine.MonoBehaviour
{
	void Update()
	{
		PhotonNetwork.Dispatch();
	}
}
