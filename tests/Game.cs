using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The one started game that the tests share, with its prefs and files in a folder of its own.
public static class Game
{
	public static StringWriter m_Out = new StringWriter();
	static bool m_bStarted;

	static Game()
	{
		string l_sDir = Path.Combine(Path.GetTempPath(), "fruits-tests-" + Guid.NewGuid().ToString("N"));
		Host.PersistentDataPath = l_sDir;
		Host.PrefsPath = Path.Combine(l_sDir, "prefs.txt");
		Player.m_Out = m_Out;
	}

	public static void Init() { }

	public static void Start()
	{
		if(m_bStarted)
			return;
		m_bStarted = true;
		Player.Start("--seed", "1", "--lang", "en");
		Host.Run(3);
	}

	// what was printed since the last call
	public static string Output()
	{
		string l_s = m_Out.ToString();
		m_Out.GetStringBuilder().Clear();
		return l_s;
	}

	public static void Do(params string[] p_sCommands)
	{
		foreach(string l_sCommand in p_sCommands)
			Player.Command(l_sCommand);
	}
}
