/*
 * Checks that IO_Common.RemoteRequest posts its field arguments to a local listener. On a 200
 * reply it should pass the body to the success callback. On a 500 status, or a body holding
 * Defines.DbErrorMessage, it should call the failure callback instead.
 */
using System.Net;
using UnityEngine;
using Xunit;

public class RemoteRequestTests
{
	[Fact]
	public void RemoteRequestCallsOkOrFail()
	{
		Game.Init();
		string l_sPosted = null, l_sUrl;
		HttpListener l_Listener = Game.Listen((c, b) =>
		{
			l_sPosted = b;
			c.Response.StatusCode = c.Request.Url.AbsolutePath == "/err" ? 500 : 200;
			// The "/db" path answers with status 200, so the failure for it can only come from the
			// body text.
			return c.Request.Url.AbsolutePath == "/db" ? "x" + Defines.DbErrorMessage : "hello";
		}, out l_sUrl);

		MonoBehaviour l_Runner = new GameObject("Runner").AddComponent<MonoBehaviour>();
		string l_sOk = null, l_sFail = null;
		foreach(string l_sPath in new[] { "ok", "err", "db" })
		{
			// Both results are cleared so each path's assertions see only the callbacks from its
			// own request.
			l_sOk = l_sFail = null;
			l_Runner.StartCoroutine(IO_Common.RemoteRequest(l_sUrl + l_sPath, s => l_sOk = s, s => l_sFail = s, "Action=Get", "User=fb_1"));
			Host.Run(0.1f);
			if(l_sPath == "ok")
			{
				Assert.Equal("hello", l_sOk);
				// The two fields are expected to be joined with '&' in the order given.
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
