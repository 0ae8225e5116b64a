/*
 * Keeps one TCP connection to host:port on a persistent object that Instance finds or creates.
 * Init connects once, send writes a line or logs and drops it, and close releases writer and
 * client, also when the object is destroyed.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Text;
using UnityEngine;

/// <summary>
/// A line-based TCP client: each send is one line. Without a connection the line is dropped.
/// </summary>
public class CNetWork : MonoBehaviour {
	public string host = "127.0.0.1";
	public int port = 9009;

	TcpClient client;
	StreamWriter writer;

	static CNetWork _instance;
	public static CNetWork Instance {
		get {
			if(_instance == null) {
				_instance = FindObjectOfType(typeof(CNetWork)) as CNetWork;
				if(_instance == null) {
					GameObject container = new GameObject("NetWork");
					_instance = container.AddComponent<CNetWork>();
				}
			}
			return _instance;
		}
	}

	public bool connected {
		get { return client != null && client.Connected; }
	}

	void Awake() {
		DontDestroyOnLoad(gameObject);
	}

	void OnDestroy() {
		if(_instance == this) {
			_instance = null;
		}
		close();
	}

	public void Init() {
		if(connected) {
			return;
		}
		// Discards a client that exists but is no longer connected, so a retry starts fresh.
		close();
		TcpClient c = new TcpClient();
		try {
			// Connect blocks until it succeeds or fails; on failure the temporary client is closed
			// and client stays null, so connected stays false.
			c.Connect(host, port);
			client = c;
			client.NoDelay = true;
			// UTF-8 without a byte-order mark, so the first line starts with no marker bytes;
			// every line ends in "\n".
			writer = new StreamWriter(client.GetStream(), new UTF8Encoding(false));
			writer.NewLine = "\n";
			Debug.Log("CNetWork: connected to " + host + ":" + port);
		}
		catch(Exception e) {
			c.Close();
			Debug.Log("CNetWork: cannot connect to " + host + ":" + port + " (" + e.GetBaseException().Message + ")");
		}
	}

	public void send(string line) {
		if(!connected) {
			Debug.Log("CNetWork: not connected, dropped: " + line);
			return;
		}
		writer.WriteLine(line);
		// Each line is flushed at once and, with NoDelay, not held back to be batched with the
		// next.
		writer.Flush();
	}

	void close() {
		if(writer != null) {
			try { writer.Close(); } catch(Exception) { }
			writer = null;
		}
		if(client != null) {
			client.Close();
			client = null;
		}
	}
}
