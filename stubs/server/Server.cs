// Server stand-in for the game's content, level and log servers: serves files from a folder, takes uploads.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public sealed class StubServer : IDisposable
{
	readonly string root;
	readonly HttpListener listener = new HttpListener();
	int posts;

	public string BaseUrl { get; }

	public StubServer(string root, int port = 0)
	{
		this.root = Path.GetFullPath(root).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
		if (port == 0) {
			TcpListener free = new TcpListener(IPAddress.Loopback, 0);
			free.Start();
			port = ((IPEndPoint)free.LocalEndpoint).Port;
			free.Stop();
		}
		BaseUrl = "http://127.0.0.1:" + port + "/";
		listener.Prefixes.Add(BaseUrl);
		listener.Start();
		new Thread(Serve) { IsBackground = true }.Start();
	}

	public void Dispose() { listener.Close(); }

	void Serve()
	{
		while (listener.IsListening) {
			HttpListenerContext ctx;
			try { ctx = listener.GetContext(); } catch (Exception) { return; }
			ThreadPool.QueueUserWorkItem(_ => Handle(ctx));
		}
	}

	void Handle(HttpListenerContext ctx)
	{
		int status = 200;
		byte[] body;
		try {
			string path = Uri.UnescapeDataString(ctx.Request.Url.AbsolutePath).TrimStart('/');
			string file = Find(path);
			if (ctx.Request.HttpMethod == "POST" && path.EndsWith("uploader_simple.php"))
				body = Encoding.UTF8.GetBytes(Upload(ctx.Request));
			else if (file != null)
				body = File.ReadAllBytes(file);
			else if (ctx.Request.HttpMethod == "POST") {
				Directory.CreateDirectory(root + "posts");
				using (FileStream f = File.Create(root + "posts/" + Interlocked.Increment(ref posts) + "_" + Path.GetFileName(path)))
					ctx.Request.InputStream.CopyTo(f);
				body = Encoding.UTF8.GetBytes("OK");
			}
			else { status = 404; body = Encoding.UTF8.GetBytes("Not found"); }
		} catch (Exception e) { status = 500; body = Encoding.UTF8.GetBytes(e.Message); }
		try {
			ctx.Response.StatusCode = status;
			ctx.Response.ContentLength64 = body.Length;
			ctx.Response.OutputStream.Write(body, 0, body.Length);
			ctx.Response.Close();
		} catch (Exception) { }
	}

	// The file at root/<path>, else at root/<path without its leading folders> (levels/x.txt for /editor/levels/x.txt).
	string Find(string path)
	{
		if (Array.IndexOf(path.Split('/', '\\'), "..") >= 0) return null;
		while (path.Length > 0) {
			string full = Path.GetFullPath(root + path);
			if (full.StartsWith(root, StringComparison.Ordinal) && File.Exists(full)) return full;
			int slash = path.IndexOf('/');
			path = slash < 0 ? "" : path.Substring(slash + 1);
		}
		return null;
	}

	string Upload(HttpListenerRequest req)
	{
		string type = req.ContentType ?? "";
		int b = type.IndexOf("boundary=");
		if (b < 0) return "Error: no file";
		Encoding latin = Encoding.Latin1;
		byte[] raw;
		using (MemoryStream ms = new MemoryStream()) { req.InputStream.CopyTo(ms); raw = ms.ToArray(); }
		string all = latin.GetString(raw), name = null, data = null, overwrite = "";
		foreach (string part in all.Split("--" + type.Substring(b + 9).Trim('"'))) {
			int head = part.IndexOf("\r\n\r\n");
			if (head < 0) continue;
			string headers = part.Substring(0, head), value = part.Substring(head + 4);
			if (value.EndsWith("\r\n")) value = value.Substring(0, value.Length - 2);
			string field = Attr(headers, "name"), fileName = Attr(headers, "filename");
			if (field == "file" && fileName != null) { name = Path.GetFileName(fileName); data = value; }
			else if (field == "overwrite") overwrite = Encoding.UTF8.GetString(latin.GetBytes(value));
		}
		if (string.IsNullOrEmpty(name) || name == "..") return "Error: no file";
		Directory.CreateDirectory(root + "levels");
		string target = root + "levels/" + name;
		if (File.Exists(target) && overwrite != "yes") return "Sorry, file " + name + " already exists.";
		File.WriteAllBytes(target, latin.GetBytes(data));
		return "The file " + name + " has been uploaded.";
	}

	static string Attr(string headers, string key)
	{
		int i = headers.IndexOf("; " + key + "=\"");
		if (i < 0) return null;
		i += key.Length + 4;
		return headers.Substring(i, headers.IndexOf('"', i) - i);
	}
}

static class Program
{
	static void Main(string[] args)
	{
		StubServer server = new StubServer(args[0], args.Length > 1 ? int.Parse(args[1]) : 0);
		Console.WriteLine(server.BaseUrl);
		Thread.Sleep(Timeout.Infinite);
	}
}
