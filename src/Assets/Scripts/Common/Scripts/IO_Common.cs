/*
 * Posts form fields to a URL as a coroutine and passes the reply to an ok or fail callback; it
 * also rewrites path separators for the running OS.
 */
using UnityEngine;
using System.Collections;

public static class IO_Common
{
	public static IEnumerator RemoteRequest(string p_sUrl, EventAction<string> p_Ok, EventAction<string> p_Fail, params string[] p_sFields)
	{
		WWWForm l_Form = new WWWForm();
		foreach(string l_sField in p_sFields)
		{
			// Each field is split at its first '=', so "level=3" sends level with "3"; every field
			// needs an '='.
			int l_nSeparator = l_sField.IndexOf('=');
			l_Form.AddField(l_sField.Substring(0, l_nSeparator), l_sField.Substring(l_nSeparator + 1));
		}

		WWW l_Www = new WWW(p_sUrl, l_Form);
		yield return l_Www;

		// A transport error fails with the error text, and a reply containing
		// Defines.DbErrorMessage fails with the whole reply; either callback may be null.
		if(!string.IsNullOrEmpty(l_Www.error))
		{
			if(p_Fail != null) p_Fail(l_Www.error);
		}
		else if(l_Www.text.Contains(Defines.DbErrorMessage))
		{
			if(p_Fail != null) p_Fail(l_Www.text);
		}
		else if(p_Ok != null)
			p_Ok(l_Www.text);
	}

	public static string SetSlashesForOs(string p_sPath)
	{
		// Both '/' and '\' become the OS separator.
		return p_sPath.Replace('/', System.IO.Path.DirectorySeparatorChar).Replace('\\', System.IO.Path.DirectorySeparatorChar);
	}
}
