using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

public class RemoteRequestTests
{
	[Fact]
	public void RemoteRequestCallsOkOrFail()
	{
		Game.Init();
		TcpListener l_Port = new TcpListener(IPAddress.Loopback, 0);
		l_Port.Start();
		string l_sUrl = "http://127.0.0.1:" + ((IPEndPoint)l_Port.LocalEndpoint).Port + "/";
		l_Port.Stop();
		HttpListener l_Listener = new HttpListener();
		l_Listener.Prefixes.Add(l_sUrl);
		l_Listener.Start();
		string l_sPosted = null;
		Task.Run(() =>
		{
			while(l_Listener.IsListening)
			{
				HttpListenerContext l_Context;
				try { l_Context = l_Listener.GetContext(); } catch { return; }
				l_sPosted = new StreamReader(l_Context.Request.InputStream).ReadToEnd();
				string l_sPath = l_Context.Request.Url.AbsolutePath;
				l_Context.Response.StatusCode = l_sPath == "/err" ? 500 : 200;
				byte[] l_Body = System.Text.Encoding.UTF8.GetBytes(l_sPath == "/db" ? "x" + Defines.DbErrorMessage : "hello");
				l_Context.Response.OutputStream.Write(l_Body, 0, l_Body.Length);
				l_Context.Response.Close();
			}
		});

		MonoBehaviour l_Runner = new GameObject("Runner").AddComponent<MonoBehaviour>();
		string l_sOk = null, l_sFail = null;
		foreach(string l_sPath in new[] { "ok", "err", "db" })
		{
			l_sOk = l_sFail = null;
			l_Runner.StartCoroutine(IO_Common.RemoteRequest(l_sUrl + l_sPath, s => l_sOk = s, s => l_sFail = s, "Action=Get", "User=fb_1"));
			Host.Run(0.1f);
			if(l_sPath == "ok")
			{
				Assert.Equal("hello", l_sOk);
				Assert.Equal("Action=Get&User=fb_1", l_sPosted);
			}
			else
			{
				Assert.Null(l_sOk);
				Assert.Contains(l_sPath == "err" ? "500" : Defines.DbErrorMessage, l_sFail);
			}
		}
		l_Listener.Stop();
		Object.Destroy(l_Runner.gameObject);
	}
}
