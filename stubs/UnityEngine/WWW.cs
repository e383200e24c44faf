// Engine stand-in (Unity 4 API): WWW, WWWForm and AssetBundle. Requests are real HTTP requests;
// Engine.ServerRedirect sends them all to another base address (this machine's server stand-in), keeping the path.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public static partial class Engine
	{
		public static string ServerRedirect;
		// A url without a scheme is an http one, as the engine takes it. A literal IP address is only reached through
		// the redirect: without one the request fails at once.
		internal static string Redirect(string url)
		{
			if (!url.Contains("://")) url = "http://" + url;
			if (!Uri.TryCreate(url, UriKind.Absolute, out Uri u) || u.Scheme == "file") return url;
			if (string.IsNullOrEmpty(ServerRedirect)) return u.HostNameType == UriHostNameType.IPv4 || u.HostNameType == UriHostNameType.IPv6 ? null : url;
			return ServerRedirect.TrimEnd('/') + u.PathAndQuery;
		}
	}

	public sealed class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		internal readonly List<Tuple<string, byte[], string, string>> files = new List<Tuple<string, byte[], string, string>>();
		public void AddField(string name, string value) { fields.Add(new KeyValuePair<string, string>(name, value ?? "")); }
		public void AddField(string name, int value) { AddField(name, value.ToString()); }
		public void AddBinaryData(string name, byte[] data) { AddBinaryData(name, data, "file.dat", "application/octet-stream"); }
		public void AddBinaryData(string name, byte[] data, string fileName) { AddBinaryData(name, data, fileName, "application/octet-stream"); }
		public void AddBinaryData(string name, byte[] data, string fileName, string mimeType) { files.Add(Tuple.Create(name, data, fileName, mimeType ?? "application/octet-stream")); }
		internal HttpContent Content()
		{
			if (files.Count == 0) return new FormUrlEncodedContent(fields);
			var m = new MultipartFormDataContent();
			foreach (var f in fields) m.Add(new StringContent(f.Value), "\"" + f.Key + "\"");
			foreach (var f in files)
			{
				var b = new ByteArrayContent(f.Item2);
				b.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue(f.Item4);
				b.Headers.ContentDisposition = new System.Net.Http.Headers.ContentDispositionHeaderValue("form-data") { Name = "\"" + f.Item1 + "\"", FileName = "\"" + f.Item3 + "\"" };
				m.Add(b);
			}
			return m;
		}
	}

	public sealed class WWW : IDisposable
	{
		/// <summary>
		/// The 15-second timeout applies to every request. After it, the request ends with an
		/// error.
		/// </summary>
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(15) };
		static readonly List<WWW> pending = new List<WWW>();
		readonly Task task;
		byte[] data = new byte[0];
		string err;
		public string url { get; private set; }

		public WWW(string url) : this(url, (WWWForm)null) { }
		public WWW(string url, WWWForm form)
		{
			this.url = url;
			string target = Engine.Redirect(url);
			if (target == null) { err = "no server set for " + url; task = Task.CompletedTask; return; }
			if (target.StartsWith("file://")) { Read(target.Substring(7)); task = Task.CompletedTask; return; }
			task = Task.Run(async () =>
			{
				try
				{
					using (HttpResponseMessage r = form == null ? await client.GetAsync(target) : await client.PostAsync(target, form.Content()))
					{
						data = await r.Content.ReadAsByteArrayAsync();
						if (!r.IsSuccessStatusCode) err = (int)r.StatusCode + " " + r.ReasonPhrase;
					}
				}
				catch (Exception e) { err = e.InnerException?.Message ?? e.Message; }
			});
			lock (pending) pending.Add(this);
		}
		void Read(string path)
		{
			try { data = File.ReadAllBytes(path); } catch (Exception e) { err = e.Message; }
		}

		// The frame loop waits for requests started in the previous frame, so runs are repeatable.
		internal static void WaitPending()
		{
			WWW[] all;
			lock (pending) { all = pending.ToArray(); pending.Clear(); }
			foreach (WWW w in all) w.task.Wait();
		}

		public bool isDone { get { return task.IsCompleted; } }
		/// <summary>
		/// Progress jumps from 0 to 1 when the request completes. Unity reports values in between
		/// while the download runs.
		/// </summary>
		public float progress { get { return isDone ? 1f : 0f; } }
		public float uploadProgress { get { return isDone ? 1f : 0f; } }
		public string error { get { return isDone ? err : null; } }
		public byte[] bytes { get { return isDone ? data : new byte[0]; } }
		public string text { get { return isDone ? Encoding.UTF8.GetString(data) : ""; } }
		public Texture2D texture
		{
			get { var t = new Texture2D(2, 2); t.LoadImage(bytes); return t; }
		}
		public AssetBundle assetBundle { get { return AssetBundle.CreateFromMemoryImmediate(bytes); } }
		public void Dispose() { }
		public static string EscapeURL(string s) { return Uri.EscapeDataString(s ?? "").Replace("%20", "+"); }
		public static string UnEscapeURL(string s) { return Uri.UnescapeDataString((s ?? "").Replace("+", " ")); }
	}

	// An asset bundle here is a zip file of assets; Load(name) finds an entry by its file name without extension.
	public sealed class AssetBundle : Object
	{
		readonly Dictionary<string, byte[]> entries = new Dictionary<string, byte[]>();
		public static AssetBundle CreateFromMemoryImmediate(byte[] bytes)
		{
			try
			{
				var b = new AssetBundle();
				using (var zip = new ZipArchive(new MemoryStream(bytes), ZipArchiveMode.Read))
					foreach (ZipArchiveEntry e in zip.Entries)
					{
						if (e.FullName.EndsWith("/")) continue;
						using (var s = e.Open()) using (var m = new MemoryStream()) { s.CopyTo(m); b.entries[e.FullName] = m.ToArray(); }
					}
				return b;
			}
			catch (InvalidDataException) { return null; }
		}
		public static AssetBundle CreateFromFile(string path) { return File.Exists(path) ? CreateFromMemoryImmediate(File.ReadAllBytes(path)) : null; }
		public bool Contains(string name) { return Find(name) != null; }
		string Find(string name)
		{
			return entries.Keys.FirstOrDefault(k => Path.GetFileNameWithoutExtension(k) == name || k == name);
		}
		public Object Load(string name) { return Load(name, typeof(Object)); }
		public Object Load(string name, Type type)
		{
			string key = Find(name);
			if (key == null) return null;
			string ext = Path.GetExtension(key).ToLowerInvariant();
			Object o;
			if (ext == ".png" || ext == ".jpg") { var t = new Texture2D(2, 2); t.LoadImage(entries[key]); o = t; }
			else o = new TextAsset(entries[key]);
			o.name = Path.GetFileNameWithoutExtension(key);
			return type.IsInstanceOfType(o) ? o : null;
		}
		public T Load<T>(string name) where T : Object { return Load(name, typeof(T)) as T; }
		public Object LoadAsset(string name, Type type) { return Load(name, type); }
		public Object mainAsset { get { return entries.Count == 0 ? null : Load(Path.GetFileNameWithoutExtension(entries.Keys.First())); } }
		/// <summary>
		/// The flag is ignored: the entries are always cleared and the bundle is marked destroyed.
		/// Assets already loaded from it are left alone whether the flag is true or false, whereas
		/// Unity destroys them when it is true.
		/// </summary>
		public void Unload(bool unloadAllLoadedObjects) { entries.Clear(); destroyed = true; }
	}
}
