// Stand-in for UnityEngine's WWW and WWWForm: real HTTP (GET, or a form POSTed url-encoded). Host.UrlRewrites
// rewrites a URL prefix, so that a server the game names can be pointed at this machine.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWWForm
	{
		internal List<KeyValuePair<string, string>> m_Fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) { m_Fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
	}

	public class WWW : IDisposable
	{
		static readonly HttpClient s_Client = new HttpClient { Timeout = TimeSpan.FromSeconds(20) };
		readonly Task m_Task;
		byte[] m_Bytes = new byte[0];
		string m_sError;

		public string url { get; private set; }

		public WWW(string url) : this(url, (WWWForm)null) { }
		public WWW(string url, WWWForm form)
		{
			this.url = url;
			string real = url;
			foreach (KeyValuePair<string, string> kv in Host.UrlRewrites)
				if (real.StartsWith(kv.Key)) { real = kv.Value + real.Substring(kv.Key.Length); break; }
			m_Task = Task.Run(() => Fetch(real, form));
		}

		async Task Fetch(string p_sUrl, WWWForm p_Form)
		{
			try
			{
				HttpResponseMessage r = p_Form == null
					? await s_Client.GetAsync(p_sUrl)
					: await s_Client.PostAsync(p_sUrl, new FormUrlEncodedContent(p_Form.m_Fields));
				m_Bytes = await r.Content.ReadAsByteArrayAsync();
				if (!r.IsSuccessStatusCode) m_sError = (int)r.StatusCode + " " + r.ReasonPhrase;
			}
			catch (Exception e)
			{
				m_sError = e.InnerException != null ? e.InnerException.Message : e.Message;
			}
		}

		void Wait() { m_Task.Wait(TimeSpan.FromSeconds(30)); if (!m_Task.IsCompleted) m_sError = "Request timeout"; }

		/// <summary>
		/// isDone waits up to 30 seconds for the request and then gives true even if the request is
		/// still running, unlike Unity, where isDone returns at once and stays false until the
		/// download ends.
		/// </summary>
		public bool isDone { get { Wait(); return true; } }
		public string error { get { Wait(); return m_sError; } }
		public byte[] bytes { get { Wait(); return m_Bytes; } }
		public string text { get { Wait(); return Encoding.UTF8.GetString(m_Bytes); } }
		public void LoadImageIntoTexture(Texture2D tex) { tex.LoadImage(bytes); }
		public void Dispose() { }
		public static string EscapeURL(string s) { return Uri.EscapeDataString(s).Replace("%20", "+"); }
	}
}
