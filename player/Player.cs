using System;
using System.Globalization;
using System.IO;
using UnityEngine;

// The host: does for this game what the Unity player does. Builds the scenes the game loads, runs the frames
// in game time and reads commands, one a line.
public static class Player
{
	public static TextWriter m_Out = Console.Out;
	public static RankingServer m_Ranking;
	static bool m_bStarted;

	//------------------------------------------------------------------
	static void Main(string[] p_sArgs)
	{
		Start(p_sArgs);
		string l_sLine;
		// The loop ends on the quit command or when standard input closes, because ReadLine then
		// gives null.
		while(!Host.QuitRequested && (l_sLine = Console.ReadLine()) != null)
		{
			// Only malformed commands are reported and skipped: an unparsable number, a missing
			// word, or a key name KeyCode lacks. Any other exception ends the host.
			try
			{
				Command(l_sLine);
			}
			catch(Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
			{
				m_Out.WriteLine("bad command: " + l_sLine);
			}
		}
		// Runs only after the loop ends. An exception that escapes it skips this.
		m_Ranking.Stop();
	}
	//------------------------------------------------------------------
	public static void Start(params string[] p_sArgs)
	{
		// Invariant culture makes int.Parse here and the numbers written to m_Out use '.' on any
		// machine locale.
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		// Options come in name/value pairs, for example "--screen 480x800" gives width 480 and
		// height 800. A trailing name with no value is ignored.
		for(int i = 0; i + 1 < p_sArgs.Length; i += 2)
		{
			string l_sValue = p_sArgs[i + 1];
			switch(p_sArgs[i])
			{
			case "--screen":
				string[] l_sSize = l_sValue.Split('x');
				Host.ScreenWidth = int.Parse(l_sSize[0]);
				Host.ScreenHeight = int.Parse(l_sSize[1]);
				break;
			case "--seed": UnityEngine.Random.seed = int.Parse(l_sValue); break;
			case "--lang": Host.Language = l_sValue; break;
			case "--prefs": Host.PrefsPath = Path.GetFullPath(l_sValue); break;
			case "--facebook": FacebookAndroid.UserId = l_sValue; break;
			default: throw new ArgumentException("unknown option " + p_sArgs[i]);
			}
		}

		// Options are applied on every call. Handlers, the ranking server and scene builders are
		// set up once, so calling Start again never subscribes twice.
		if(!m_bStarted)
		{
			m_bStarted = true;
			Host.Logged += Handle_Log;
			Host.SoundStarted += Handle_Sound;
			m_Ranking = new RankingServer();
			// Requests for Defines.PathPhp go to the local ranking server instead.
			Host.UrlRewrites[Defines.PathPhp] = m_Ranking.Start();
			m_Out.WriteLine("ranking server " + m_Ranking.BaseUrl);
			Host.Scenes["Main"] = SceneMainBuild.Build;
			Host.Scenes["Menu"] = SceneMenuBuild.Build;
			Host.Scenes["Game"] = SceneGameBuild.Build;
			Host.Scenes["Classifica"] = SceneClassificaBuild.Build;
		}
		Host.LoadScene("Main");
	}
	//------------------------------------------------------------------
	static void Handle_Log(string p_sMessage, LogType p_Type)
	{
		// Plain logs have no prefix. Others get their lower-case type, for example "warning: ...".
		string l_sPrefix = p_Type == LogType.Log ? string.Empty : p_Type.ToString().ToLower() + ": ";
		m_Out.WriteLine(l_sPrefix + p_sMessage);
	}
	//------------------------------------------------------------------
	static void Handle_Sound(string p_sName)
	{
		m_Out.WriteLine("sound " + p_sName);
	}
	//------------------------------------------------------------------
	// one command; false once the game is over
	public static bool Command(string p_sLine)
	{
		string[] l_sWords = p_sLine.Trim().Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		// Blank or whitespace-only lines do nothing and keep the loop going.
		if(l_sWords.Length == 0)
			return true;
		switch(l_sWords[0])
		{
		case "wait":
			Host.Run(Number(l_sWords, 1));
			break;
		case "tap":
			Host.Tap(Number(l_sWords, 1), Number(l_sWords, 2));
			break;
		case "drag":
			Host.Drag(Number(l_sWords, 1), Number(l_sWords, 2), Number(l_sWords, 3), Number(l_sWords, 4));
			break;
		case "key":
			Host.Key((KeyCode)Enum.Parse(typeof(KeyCode), l_sWords[1], true));
			Host.Step();
			break;
		case "pause":
			Host.ApplicationPause(true);
			break;
		case "resume":
			Host.ApplicationPause(false);
			break;
		case "screen":
			Screen();
			break;
		case "quit":
			Host.QuitRequested = true;
			break;
		default:
			m_Out.WriteLine("unknown command: " + l_sWords[0]);
			break;
		}
		// Gives false once quit has been requested.
		return !Host.QuitRequested;
	}
	//------------------------------------------------------------------
	static float Number(string[] p_sWords, int p_nIndex)
	{
		return float.Parse(p_sWords[p_nIndex], CultureInfo.InvariantCulture);
	}
	//------------------------------------------------------------------
	// what the last frame drew: the GUI, then each visible renderer at its screen point
	static void Screen()
	{
		foreach(GuiDraw l_Draw in Host.Draws)
			m_Out.WriteLine(l_Draw);
		Camera l_Camera = Camera.main;
		foreach(Renderer l_Renderer in Host.SceneComponents<Renderer>())
		{
			// Disabled renderers are skipped. With no main camera, no 3D lines are written at all.
			if(!l_Renderer.enabled || l_Camera == null)
				continue;
			Vector3 l_vPoint = l_Camera.WorldToScreenPoint(l_Renderer.transform.position);
			Texture l_Texture = l_Renderer.material.mainTexture;
			TextMesh l_Text = l_Renderer.GetComponent<TextMesh>();
			// WorldToScreenPoint counts y from the bottom and GUI counts from the top, so y is
			// flipped: height 800 and y 100 give 700.
			m_Out.WriteLine("3d " + (l_Renderer.transform.parent == null ? string.Empty : l_Renderer.transform.parent.name + "/") + l_Renderer.name + " " + Math.Round(l_vPoint.x) + "," + Math.Round(UnityEngine.Screen.height - l_vPoint.y)
				+ " tex=" + (l_Texture == null ? "-" : l_Texture.name) + (l_Text == null ? string.Empty : " \"" + l_Text.text + "\""));
		}
	}
}
