// Stand-in for Photon PUN classic: PhotonPlayer, RoomInfo, Room, RoomOptions, TypedLobby.
using System;
using System.Collections.Generic;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public class PhotonPlayer
{
	public int ID { get; internal set; }
	public string NickName { get; set; }
	public string UserId { get; internal set; }
	public Hashtable CustomProperties { get; internal set; }
	internal Room room;
	internal int lastViewSubId;

	internal PhotonPlayer(string nickName)
	{
		ID = -1;
		NickName = nickName;
		UserId = Guid.NewGuid().ToString();
		CustomProperties = new Hashtable();
	}

	public bool IsMasterClient { get { return room != null && room.masterClientId == ID; } }

	public override string ToString() { return "#" + ID.ToString("00") + " '" + NickName + "'"; }
}

public class RoomInfo
{
	protected string name;
	protected Hashtable customProperties = new Hashtable();
	protected int maxPlayers;
	protected bool isOpen = true;
	protected bool isVisible = true;

	internal RoomInfo() { }

	internal RoomInfo(Room room)
	{
		name = room.Name;
		maxPlayers = room.MaxPlayers;
		isOpen = room.IsOpen;
		isVisible = room.IsVisible;
		foreach (string key in room.propertiesListedInLobby)
			if (room.CustomProperties.ContainsKey(key)) customProperties[key] = room.CustomProperties[key];
	}

	public string Name { get { return name; } }
	public Hashtable CustomProperties { get { return customProperties; } }
}

public class Room : RoomInfo
{
	internal List<PhotonPlayer> players = new List<PhotonPlayer>();
	internal int masterClientId;
	internal int nextActorId = 1;
	internal string[] propertiesListedInLobby = new string[0];

	internal Room(string roomName, RoomOptions options)
	{
		name = roomName;
		maxPlayers = options.MaxPlayers;
		if (options.CustomRoomProperties != null)
			foreach (KeyValuePair<object, object> p in options.CustomRoomProperties) customProperties[p.Key] = p.Value;
		if (options.CustomRoomPropertiesForLobby != null) propertiesListedInLobby = options.CustomRoomPropertiesForLobby;
	}

	public int PlayerCount { get { return players.Count; } }
	/// <summary>
	/// Setting MaxPlayers, IsOpen or IsVisible here only changes this object's fields; PUN also
	/// sends the change to the server for the other clients.
	/// </summary>
	public int MaxPlayers { get { return maxPlayers; } set { maxPlayers = value; } }
	public bool IsOpen { get { return isOpen; } set { isOpen = value; } }
	public bool IsVisible { get { return isVisible; } set { isVisible = value; } }

	internal bool IsFull { get { return maxPlayers > 0 && players.Count >= maxPlayers; } }

	internal void Add(PhotonPlayer p)
	{
		p.ID = nextActorId++;
		p.room = this;
		if (players.Count == 0) masterClientId = p.ID;
		players.Add(p);
	}

	internal void Remove(PhotonPlayer p)
	{
		players.Remove(p);
		p.room = null;
		if (masterClientId == p.ID) {
			masterClientId = 0;
			foreach (PhotonPlayer o in players)
				if (masterClientId == 0 || o.ID < masterClientId) masterClientId = o.ID;
		}
	}

	internal RoomInfo ForLobby() { return new RoomInfo(this); }
}

public class RoomOptions
{
	public bool CleanupCacheOnLeave = true;
	public bool PublishUserId;
	public byte MaxPlayers;
	public Hashtable CustomRoomProperties;
	public string[] CustomRoomPropertiesForLobby = new string[0];
}

/// <summary>
/// TypedLobby has no Name or Type in this stub, unlike PUN's TypedLobby, which carries both.
/// </summary>
public class TypedLobby { }
