// Stand-in for the Unity engine: WWW. file:// URLs are read from disk; http:// and https:// go
// through HttpClient in the background. A coroutine may yield it: it waits until isDone.
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction
	{
		static readonly HttpClient client = new HttpClient();

		readonly object gate = new object();
		byte[] _bytes;
		string _error;
		bool _done;

		public WWW(string url) {
			Uri uri;
			if (!Uri.TryCreate(url, UriKind.Absolute, out uri)) { Finish(null, "Invalid URL: " + url); return; }
			if (uri.IsFile) {
				try { Finish(File.ReadAllBytes(uri.LocalPath), null); }
				catch (Exception e) { Finish(null, e.Message); }
			} else if (uri.Scheme == "http" || uri.Scheme == "https") {
				Task.Run(async () => {
					try {
						using (HttpResponseMessage r = await client.GetAsync(uri)) {
							byte[] b = await r.Content.ReadAsByteArrayAsync();
							Finish(b, r.IsSuccessStatusCode ? null : (int)r.StatusCode + " " + r.ReasonPhrase);
						}
					} catch (Exception e) { Finish(null, e.Message); }
				});
			} else {
				Finish(null, "Unsupported URL: " + url);
			}
		}

		void Finish(byte[] bytes, string error) {
			lock (gate) { _bytes = bytes ?? new byte[0]; _error = error; _done = true; }
		}

		public bool isDone { get { lock (gate) return _done; } }
		public string error { get { lock (gate) return _error; } }
		public byte[] bytes { get { lock (gate) return _done ? _bytes : new byte[0]; } }
		public string text {
			get {
				byte[] b = bytes;
				int bom = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(b, bom, b.Length - bom);
			}
		}

		public override bool keepWaiting { get { return !isDone; } }
	}
}
