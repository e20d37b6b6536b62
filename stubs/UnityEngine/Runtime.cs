// Stand-in for UnityEngine's runtime services: Application, Debug, Time, Screen, PlayerPrefs (kept in a file),
// Random (seedable), Resources (files in Resources/ beside the program) and the Android Java bridge (the locale).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android }
	public enum LogType { Error, Assert, Warning, Log, Exception }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		internal static LogCallback s_LogCallback;

		/// <summary>
		/// This is always Android, whatever the host runs on.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static bool isEditor { get { return false; } }
		public static string dataPath { get { return Host.DataPath; } }
		public static string persistentDataPath { get { Directory.CreateDirectory(Host.PersistentDataPath); return Host.PersistentDataPath; } }
		public static string loadedLevelName { get { return Host.s_sLoadedLevel; } }
		/// <summary>
		/// This always reports a local network, whatever the host's connection.
		/// </summary>
		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
		public static void LoadLevel(string name) { Host.RequestLoad(name); }
		public static void Quit() { Host.Quit(); }
		public static void RegisterLogCallback(LogCallback handler) { s_LogCallback = handler; }
	}

	public static class Debug
	{
		public static void Log(object message) { Host.Log(message == null ? "Null" : message.ToString(), string.Empty, LogType.Log); }
		public static void LogWarning(object message) { Host.Log(message == null ? "Null" : message.ToString(), string.Empty, LogType.Warning); }
		public static void LogError(object message) { Host.Log(message == null ? "Null" : message.ToString(), string.Empty, LogType.Error); }
	}

	public static class Time
	{
		public static float time { get { return (float)Host.s_nTime; } }
		public static float deltaTime { get { return Host.s_nDeltaTime; } }
		public static float fixedDeltaTime { get { return Host.FrameTime; } }
		public static float timeScale { get { return Host.s_nTimeScale; } set { Host.s_nTimeScale = value; } }
	}

	public struct Resolution
	{
		public int width, height;
	}

	public static class Screen
	{
		public static int width { get { return Host.ScreenWidth; } }
		public static int height { get { return Host.ScreenHeight; } }
		public static Resolution currentResolution { get { return new Resolution { width = Host.ScreenWidth, height = Host.ScreenHeight }; } }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, string> s_Values;
		static string s_sPath;

		static Dictionary<string, string> Values
		{
			get
			{
				if (s_Values != null && s_sPath == Host.PrefsPath) return s_Values;
				s_sPath = Host.PrefsPath;
				s_Values = new Dictionary<string, string>();
				if (File.Exists(s_sPath))
					foreach (string l in File.ReadAllLines(s_sPath))
					{
						int i = l.IndexOf('\t');
						if (i > 0) s_Values[Unescape(l.Substring(0, i))] = Unescape(l.Substring(i + 1));
					}
				return s_Values;
			}
		}

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n"); }
		static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] == '\\' && i + 1 < s.Length) { i++; sb.Append(s[i] == 't' ? '\t' : s[i] == 'n' ? '\n' : s[i]); }
				else sb.Append(s[i]);
			}
			return sb.ToString();
		}

		static void Set(string key, string value)
		{
			Values[key] = value;
			// Every set rewrites the file at once; Unity writes changes only on Save or on
			// quitting.
			Save();
		}

		public static void Save()
		{
			Dictionary<string, string> v = Values;
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(s_sPath)));
			List<string> l = new List<string>();
			foreach (KeyValuePair<string, string> kv in v) l.Add(Escape(kv.Key) + "\t" + Escape(kv.Value));
			File.WriteAllLines(s_sPath, l);
		}

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue)
		{
			string s; int n;
			return Values.TryGetValue(key, out s) && int.TryParse(s, out n) ? n : defaultValue;
		}
		public static void SetInt(string key, int value) { Set(key, value.ToString()); }
		public static string GetString(string key) { return GetString(key, string.Empty); }
		public static string GetString(string key, string defaultValue)
		{
			string s;
			return Values.TryGetValue(key, out s) ? s : defaultValue;
		}
		public static void SetString(string key, string value) { Set(key, value); }
	}

	public static class Random
	{
		static System.Random s_Random = new System.Random();
		public static int seed { set { s_Random = new System.Random(value); } }
		public static int Range(int min, int max) { return max <= min ? min : s_Random.Next(min, max); }
		/// <summary>
		/// NextDouble stays below 1, so max itself is never returned; Unity's float Range includes
		/// max.
		/// </summary>
		public static float Range(float min, float max) { return min + (max - min) * (float)s_Random.NextDouble(); }
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
		public byte[] bytes { get; internal set; }
	}

	public static class Resources
	{
		internal static Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static Object Load(string path, Type systemTypeInstance)
		{
			Object o;
			string key = path + "|" + systemTypeInstance.Name;
			if (s_Cache.TryGetValue(key, out o) && o != null) return o;
			o = null;
			string file = Path.Combine(Host.ResourcesPath, path);
			bool text = systemTypeInstance.IsAssignableFrom(typeof(TextAsset));
			bool image = systemTypeInstance.IsAssignableFrom(typeof(Texture2D));
			// Only .txt files load as TextAsset and .png or .jpg files as Texture2D; other types
			// give null, while Unity loads any asset type.
			if (text && File.Exists(file + ".txt"))
			{
				byte[] b = File.ReadAllBytes(file + ".txt");
				o = new TextAsset { text = new UTF8Encoding(false).GetString(b).TrimStart('\uFEFF'), bytes = b };
			}
			else if (image)
				foreach (string ext in new[] { ".png", ".jpg" })
					if (File.Exists(file + ext))
					{
						Texture2D t = new Texture2D(1, 1);
						t.LoadImage(File.ReadAllBytes(file + ext));
						o = t;
						break;
					}
			if (o == null) return null;
			o.name = Path.GetFileName(path);
			s_Cache[key] = o;
			return o;
		}
		/// <summary>
		/// This does nothing, and s_Cache keeps every loaded asset; Unity frees unreferenced assets
		/// and returns an AsyncOperation.
		/// </summary>
		public static void UnloadUnusedAssets() { }
	}

	public class AndroidJavaObject
	{
		protected string m_sClass;
		public AndroidJavaObject(string className, params object[] args) { m_sClass = className; }
		public T Call<T>(string methodName, params object[] args)
		{
			// Only Locale.getDefault and getLanguage are answered, the language coming from the
			// host; any other call throws, where Unity would call into Java through JNI.
			if (m_sClass == "java/util/Locale" && methodName == "getLanguage") return (T)(object)Host.Language;
			throw new Exception("AndroidJavaObject: no " + m_sClass + "." + methodName + " here");
		}
		public T CallStatic<T>(string methodName, params object[] args)
		{
			if (m_sClass == "java/util/Locale" && methodName == "getDefault") return (T)(object)new AndroidJavaObject(m_sClass);
			throw new Exception("AndroidJavaClass: no " + m_sClass + "." + methodName + " here");
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
