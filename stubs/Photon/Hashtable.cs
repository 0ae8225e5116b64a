// Stand-in for Photon PUN classic: ExitGames.Client.Photon.Hashtable (a missing key reads as null).
using System.Collections.Generic;

namespace ExitGames.Client.Photon
{
	public class Hashtable : Dictionary<object, object>
	{
		public Hashtable() { }

		public new object this[object key] {
			get { object value; TryGetValue(key, out value); return value; }
			set { base[key] = value; }
		}
	}
}
