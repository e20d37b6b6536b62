using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The one started game that the tests share, with its prefs and files in a folder of its own; and the player
// run as a program, for what needs a start of its own.
public static class Game
{
	/// <summary>
	/// Collects what the player prints; Output empties it.
	/// </summary>
	public static StringWriter m_Out = new StringWriter();
	/// <summary>
	/// A fresh folder for each run, so prefs and files never carry over from another run.
	/// </summary>
	static string m_sDir = Path.Combine(Path.GetTempPath(), "fruits-tests-" + Guid.NewGuid().ToString("N"));
	static bool m_bStarted;

	static Game()
	{
		Directory.CreateDirectory(m_sDir);
		Host.PersistentDataPath = m_sDir;
		Host.PrefsPath = Path.Combine(m_sDir, "prefs.txt");
		Player.m_Out = m_Out;
	}

	/// <summary>
	/// This does nothing itself; calling it runs the static constructor, so paths are set before
	/// any game code runs.
	/// </summary>
	public static void Init() { }

	public static string Dir { get { return m_sDir; } }

	public static void Start()
	{
		// The game is started once and shared by all tests; tests never run in parallel.
		if(m_bStarted)
			return;
		m_bStarted = true;
		Player.Start("--seed", "1", "--lang", "en");
		Host.Run(3);
	}

	// back to the menu the way the game goes there
	public static void ToMenu()
	{
		Start();
		if(Application.loadedLevelName == "Menu" && Find<MenuMain>().enabled)
			return;
		// A paused game leaves the time scale at 0, where no waiting would move time.
		Time.timeScale = 1;
		Find<Main>().SceneLoad("Menu");
		Host.Run(2.5f);
	}

	// a game of that mode from the menu, up to its goal show (Normal) or its start
	public static LevelController Play(LevelController.eMode p_Mode, int p_nLevel)
	{
		ToMenu();
		// Raised so the level can be chosen, and never lowered.
		PlayerPrefs.SetInt("LevelReached", Mathf.Max(p_nLevel, PlayerPrefs.GetInt("LevelReached")));
		LevelController.startLevel = p_nLevel;
		Find<Main>().SceneLoad("Menu");
		Host.Run(2.5f);
		TapButton(p_Mode.ToString());
		// Waits up to 200 steps for the Game scene, then one more step so its objects have
		// started.
		for(int i = 0; i < 200 && Application.loadedLevelName != "Game"; i++)
			Host.Step();
		Host.Step();
		Output();
		return Find<LevelController>();
	}

	// past the goal show, playing
	public static LevelController PlayNow(LevelController.eMode p_Mode, int p_nLevel)
	{
		LevelController l_Game = Play(p_Mode, p_nLevel);
		Host.Run(3.1f);
		return l_Game;
	}

	// a fruit or bonus from the level's spawner, as LevelController makes them
	static T Newest<T>(string p_sMethod, object p_Type) where T : TableObject
	{
		// The last one listed is taken as the one just made.
		typeof(LevelController).GetMethod(p_sMethod, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Find<LevelController>(), new object[] { p_Type });
		T l_Newest = null;
		foreach(T l_Object in Host.SceneComponents<T>())
			l_Newest = l_Object;
		return l_Newest;
	}

	public static Fruit Spawn(Fruit.eType p_Type) { return Newest<Fruit>("NewFruit", p_Type); }

	public static Bonus SpawnBonus(Bonus.eType p_Type) { return Newest<Bonus>("NewBonus", p_Type); }

	public static int Lives()
	{
		int l_nLives = 0;
		foreach(GameObject l_Life in Find<ScoreManager>().m_Vite)
			if(l_Life.renderer.material.mainTexture.name == "Standard_Ico_Life")
				l_nLives++;
		return l_nLives;
	}

	public static int Count(string p_sName)
	{
		int l_n = 0;
		foreach(Renderer l_Renderer in Host.SceneComponents<Renderer>())
			if(l_Renderer.name == p_sName)
				l_n++;
		return l_n;
	}

	// a fruit kind that the level in play holds right, or wrong
	public static Fruit.eType Kind(bool p_bOk)
	{
		LevelData l_Data = Field<LevelData>(Find<LevelController>(), "m_LevelData");
		for(int i = 0; i < 9; i++)
			if(l_Data.Probability[i] > 0 && l_Data.Ok[i] == p_bOk && i != (int)Fruit.eType.MelaNera)
				return (Fruit.eType)i;
		return Fruit.eType.Any;
	}

	// the achievements as a save would hold them ("" for the defaults), set in a game, the current mission worked out
	public static AchievementFactory Achievements(params string[] p_sValues)
	{
		if(Application.loadedLevelName != "Game")
			PlayNow(LevelController.eMode.Normal, 0);
		AchievementFactory l_Factory = Find<AchievementFactory>();
		for(int i = 0; i < l_Factory.m_Items.Count; i++)
			l_Factory.m_Items[i].Init(i < p_sValues.Length ? p_sValues[i] : string.Empty);
		l_Factory.LevelStart(0);
		return l_Factory;
	}

	public static T Field<T>(object p_Object, string p_sField)
	{
		return (T)p_Object.GetType().GetField(p_sField, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(p_Object);
	}

	// what was printed since the last call
	public static string Output()
	{
		string l_s = m_Out.ToString();
		// Cleared so the next call returns only newer output.
		m_Out.GetStringBuilder().Clear();
		return l_s;
	}

	public static void Do(params string[] p_sCommands)
	{
		foreach(string l_sCommand in p_sCommands)
			Player.Command(l_sCommand);
	}

	public static T Find<T>() where T : Component
	{
		return Find<T>(t => true);
	}

	public static T Find<T>(System.Predicate<T> p_Match) where T : Component
	{
		foreach(T l_T in Host.SceneComponents<T>())
			if(p_Match(l_T))
				return l_T;
		return null;
	}

	public static GuiDraw Draw(string p_sText)
	{
		return Host.Draws.Find(d => d.Text == p_sText);
	}

	// a tap on the GUI button that shows that text
	public static void TapButton(string p_sText)
	{
		GuiDraw l_Draw = Host.Draws.Find(d => d.Kind == "Button" && d.Text == p_sText);
		Assert.True(l_Draw != null, "no button " + p_sText);
		Host.Tap(l_Draw.Rect.x + l_Draw.Rect.width / 2, l_Draw.Rect.y + l_Draw.Rect.height / 2);
	}

	// a tap on a 3d object, where the camera shows it
	public static void Tap(Component p_Object)
	{
		Vector3 l_vPoint = Camera.main.WorldToScreenPoint(p_Object.transform.position);
		// Screen points count y from the bottom, GUI taps from the top.
		Host.Tap(l_vPoint.x, UnityEngine.Screen.height - l_vPoint.y);
	}

	// a loopback HTTP server of the test's own: each request answered with what p_Answer makes of it and of its body
	public static HttpListener Listen(Func<HttpListenerContext, string, string> p_Answer, out string p_sUrl)
	{
		// Port 0 lets the system choose a free port. It is stopped again so that HttpListener can
		// take it.
		TcpListener l_Port = new TcpListener(IPAddress.Loopback, 0);
		l_Port.Start();
		p_sUrl = "http://127.0.0.1:" + ((IPEndPoint)l_Port.LocalEndpoint).Port + "/";
		l_Port.Stop();
		HttpListener l_Listener = new HttpListener();
		l_Listener.Prefixes.Add(p_sUrl);
		l_Listener.Start();
		Task.Run(() =>
		{
			while(l_Listener.IsListening)
			{
				HttpListenerContext l_Context;
				// GetContext throws once the listener is stopped, which ends the loop.
				try { l_Context = l_Listener.GetContext(); } catch { return; }
				byte[] l_Body = System.Text.Encoding.UTF8.GetBytes(p_Answer(l_Context, new StreamReader(l_Context.Request.InputStream).ReadToEnd()));
				l_Context.Response.OutputStream.Write(l_Body, 0, l_Body.Length);
				l_Context.Response.Close();
			}
		});
		return l_Listener;
	}

	// the player as a program: its options, the commands typed to it, what it printed
	public static string Run(string p_sArgs, params string[] p_sCommands)
	{
		if(!p_sArgs.Contains("--prefs"))
			p_sArgs += " --prefs " + Path.Combine(m_sDir, Guid.NewGuid().ToString("N") + ".txt");
		ProcessStartInfo l_Info = new ProcessStartInfo("dotnet", "\"" + typeof(Player).Assembly.Location + "\" " + p_sArgs);
		l_Info.RedirectStandardInput = true;
		l_Info.RedirectStandardOutput = true;
		l_Info.UseShellExecute = false;
		using(Process l_Process = Process.Start(l_Info))
		{
			foreach(string l_sCommand in p_sCommands)
				l_Process.StandardInput.WriteLine(l_sCommand);
			// Closing input ends the commands. All output is read before WaitForExit, so a full
			// pipe cannot hang the two processes.
			l_Process.StandardInput.Close();
			string l_sOut = l_Process.StandardOutput.ReadToEnd();
			l_Process.WaitForExit();
			return l_sOut;
		}
	}
}
