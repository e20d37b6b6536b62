// Stand-in for the game's weekly ranking server (the PHP at Defines.PathPhp on the maker's host): an in-memory HTTP server on 127.0.0.1 that answers the form fields IO_Common.RemoteRequest posts.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using SkiaSharp;

/// <summary>
/// POST (any path), application/x-www-form-urlencoded:
///   Action=Set, User, Score [, Name, Surname]: keeps the user's best score; answers "OK".
///   Action=Get: every user "fb_id;name;surname;picture URL;score", best first, rows joined by '#'.
///   Action=Time: "seconds to the week's end (Monday 00:00 UTC);gold;silver;bronze", 0 where missing.
///   Anything else answers "--ERROR--" (Defines.DbErrorMessage).
/// GET BASE/pic/ID.jpg: a small blank placeholder JPEG.
/// </summary>
public sealed class RankingServer : IDisposable
{
	const string Error = "--ERROR--";

	sealed class Entry
	{
		public string Id, Name, Surname;
		public int Score;
	}

	static readonly byte[] s_Placeholder = MakePlaceholder();

	readonly object m_Lock = new object();
	readonly List<Entry> m_Entries = new List<Entry>();
	HttpListener m_Listener;

	/// <summary>"http://127.0.0.1:PORT/" once started, else null.</summary>
	public string BaseUrl { get; private set; }

	/// <summary>Listens on a free loopback port; returns the base URL.</summary>
	public string Start()
	{
		if(m_Listener != null)
			return BaseUrl;
		for(int tries = 0; ; tries++)
		{
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			string url = "http://127.0.0.1:" + port + "/";
			HttpListener listener = new HttpListener();
			listener.Prefixes.Add(url);
			try { listener.Start(); }
			catch(HttpListenerException) when(tries < 5) { listener.Close(); continue; }
			m_Listener = listener;
			BaseUrl = url;
			Task.Run(() => Listen(listener));
			return url;
		}
	}

	public void Stop()
	{
		HttpListener listener = m_Listener;
		m_Listener = null;
		BaseUrl = null;
		if(listener != null)
			listener.Close();
	}

	public void Dispose()
	{
		Stop();
	}

	async Task Listen(HttpListener listener)
	{
		while(listener.IsListening)
		{
			HttpListenerContext ctx;
			try { ctx = await listener.GetContextAsync(); }
			catch(Exception) { return; }
			_ = Task.Run(() => Handle(ctx));
		}
	}

	void Handle(HttpListenerContext ctx)
	{
		try
		{
			HttpListenerRequest req = ctx.Request;
			string path = req.Url.AbsolutePath;
			if(req.HttpMethod == "GET" && path.StartsWith("/pic/", StringComparison.Ordinal))
				Reply(ctx, 200, "image/jpeg", s_Placeholder);
			else if(req.HttpMethod == "POST")
			{
				string body;
				using(StreamReader reader = new StreamReader(req.InputStream, Encoding.UTF8))
					body = reader.ReadToEnd();
				Reply(ctx, 200, "text/plain; charset=utf-8", Encoding.UTF8.GetBytes(Answer(ParseForm(body))));
			}
			else
				Reply(ctx, 404, "text/plain; charset=utf-8", Encoding.UTF8.GetBytes("Not found"));
		}
		catch(Exception)
		{
			try { ctx.Response.Abort(); } catch(Exception) { }
		}
	}

	string Answer(Dictionary<string, string> form)
	{
		string action = Field(form, "Action");
		lock(m_Lock)
		{
			if(action == "Set")
			{
				string user = Clean(Field(form, "User"));
				int score;
				if(user.Length == 0 || !int.TryParse(Field(form, "Score"), System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out score))
					return Error;
				Entry e = m_Entries.Find(x => x.Id == user);
				if(e == null)
				{
					e = new Entry { Id = user, Name = string.Empty, Surname = string.Empty, Score = score };
					m_Entries.Add(e);
				}
				else if(score > e.Score)
					e.Score = score;
				string name = Clean(Field(form, "Name")), surname = Clean(Field(form, "Surname"));
				if(name.Length > 0) e.Name = name;
				if(surname.Length > 0) e.Surname = surname;
				return "OK";
			}
			if(action == "Get")
				return string.Join("#", Ranked().Select(e => e.Id + ";" + (e.Name.Length > 0 ? e.Name : e.Id) + ";" + e.Surname + ";"
					+ BaseUrl + "pic/" + Uri.EscapeDataString(e.Id) + ".jpg;" + e.Score));
			if(action == "Time")
			{
				DateTime now = DateTime.UtcNow;
				int days = (8 - (int)now.DayOfWeek) % 7;
				DateTime end = now.Date.AddDays(days == 0 ? 7 : days);
				int[] best = Ranked().Select(e => e.Score).Concat(new int[3]).Take(3).ToArray();
				return (long)(end - now).TotalSeconds + ";" + best[0] + ";" + best[1] + ";" + best[2];
			}
			return Error;
		}
	}

	IEnumerable<Entry> Ranked()
	{
		return m_Entries.OrderByDescending(e => e.Score).ToList();
	}

	static Dictionary<string, string> ParseForm(string body)
	{
		Dictionary<string, string> form = new Dictionary<string, string>();
		foreach(string pair in body.Split('&', StringSplitOptions.RemoveEmptyEntries))
		{
			int eq = pair.IndexOf('=');
			string key = WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq));
			form[key] = eq < 0 ? string.Empty : WebUtility.UrlDecode(pair.Substring(eq + 1));
		}
		return form;
	}

	static string Field(Dictionary<string, string> form, string key)
	{
		string value;
		return form.TryGetValue(key, out value) ? value.Trim() : string.Empty;
	}

	// ';' and '#' separate the answer's fields and rows.
	static string Clean(string s)
	{
		return s.Replace(';', ' ').Replace('#', ' ').Trim();
	}

	static void Reply(HttpListenerContext ctx, int status, string contentType, byte[] body)
	{
		ctx.Response.StatusCode = status;
		ctx.Response.ContentType = contentType;
		ctx.Response.ContentLength64 = body.Length;
		ctx.Response.OutputStream.Write(body, 0, body.Length);
		ctx.Response.Close();
	}

	static byte[] MakePlaceholder()
	{
		using(SKBitmap bitmap = new SKBitmap(8, 8))
		{
			bitmap.Erase(SKColors.White);
			using(SKData data = bitmap.Encode(SKEncodedImageFormat.Jpeg, 90))
				return data.ToArray();
		}
	}
}
