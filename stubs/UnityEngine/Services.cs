// Stand-in for the Unity engine (UnityEngine): the log, the application's paths, saved settings
// (PlayerPrefs), resources, scenes and the phone's activity (AndroidJavaClass).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine.Events;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("WARNING: " + message); }
		public static void LogError(object message) { Console.WriteLine("ERROR: " + message); }
		public static void LogException(Exception exception) { Console.WriteLine("EXCEPTION: " + exception); }
	}

	/// <summary>Paths come from the settings GAME_DATA_PATH and GAME_SAVE_PATH, else sit beside the program.</summary>
	public static class Application
	{
		public static string dataPath
		{
			get { return Environment.GetEnvironmentVariable("GAME_DATA_PATH") ?? AppContext.BaseDirectory.TrimEnd('/', '\\'); }
		}

		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("GAME_SAVE_PATH") ?? Path.Combine(AppContext.BaseDirectory, "Saves");
				Directory.CreateDirectory(path);
				return path;
			}
		}

		/// <summary>
		/// Only prints the url, where Unity hands it to the browser or the system to open.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }

		public static void CaptureScreenshot(string filename)
		{
			// Writes the PNG of a new blank texture of Screen.width by Screen.height, unlike
			// Unity, which captures the rendered frame.
			File.WriteAllBytes(filename, new Texture2D(Screen.width, Screen.height).EncodeToPNG());
		}
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed values that code can overwrite, where Unity reports the real display's size and
		/// density.
		/// </summary>
		public static int width = 720;
		public static int height = 1280;
		public static float dpi = 320;
	}

	/// <summary>Typed values kept in a plain text file in persistentDataPath, read back at first use.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values;
		static string loadedFrom;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		internal static void Forget() { values = null; }

		static Dictionary<string, object> Values
		{
			get
			{
				if (values != null && loadedFrom == FilePath) return values;
				loadedFrom = FilePath;
				values = new Dictionary<string, object>();
				if (File.Exists(loadedFrom))
					foreach (string line in File.ReadAllLines(loadedFrom))
					{
						string[] parts = line.Split('\t');
						if (parts.Length != 3) continue;
						string value = Unescape(parts[2]);
						values[Unescape(parts[1])] = parts[0] == "int" ? int.Parse(value, CultureInfo.InvariantCulture) : (object)value;
					}
				return values;
			}
		}

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n"); }

		static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] == '\\' && i + 1 < s.Length)
				{
					char next = s[++i];
					sb.Append(next == 't' ? '\t' : next == 'n' ? '\n' : next);
				}
				else sb.Append(s[i]);
			}
			return sb.ToString();
		}

		public static void SetInt(string key, int value) { Values[key] = value; }
		public static void SetString(string key, string value) { Values[key] = value; }
		public static int GetInt(string key) { return Values.TryGetValue(key, out object v) && v is int i ? i : 0; }
		public static string GetString(string key) { return Values.TryGetValue(key, out object v) && v is string s ? s : string.Empty; }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { Values.Remove(key); }
		public static void DeleteAll() { Values.Clear(); }

		public static void Save()
		{
			File.WriteAllLines(FilePath, Values.Select(kv => (kv.Value is int ? "int" : "string") + "\t"
				+ Escape(kv.Key) + "\t" + Escape(Convert.ToString(kv.Value, CultureInfo.InvariantCulture))));
		}
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
		public override string ToString() { return text; }
	}

	/// <summary>Files under dataPath/Resources: text files give their text, art gives a blank placeholder.</summary>
	public static class Resources
	{
		static readonly string[] textFiles = { ".xml", ".txt", ".json", ".bytes" };
		static readonly string[] audioFiles = { ".wav", ".mp3", ".ogg" };

		static string Root { get { return Path.Combine(Application.dataPath, "Resources"); } }

		static string FindFile(string path)
		{
			string directory = Path.GetDirectoryName(Path.Combine(Root, path));
			if (!Directory.Exists(directory)) return null;
			string name = Path.GetFileName(path);
			return Directory.GetFiles(directory).OrderBy(f => f, StringComparer.Ordinal)
				.FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == name && !f.EndsWith(".meta"));
		}

		static Object Placeholder(Type type, string file)
		{
			string name = Path.GetFileNameWithoutExtension(file);
			Object o;
			if (type == typeof(TextAsset)) o = new TextAsset { text = File.ReadAllText(file) };
			else if (type == typeof(Texture2D)) o = new Texture2D(64, 32);
			else if (type == typeof(Sprite)) o = Sprite.Create(new Texture2D(64, 32), new Rect(0, 0, 64, 32), new Vector2(0.5f, 0.5f));
			else o = (Object)Activator.CreateInstance(type, true);
			o.name = name;
			return o;
		}

		public static Object Load(string path)
		{
			string file = FindFile(path);
			if (file == null) return null;
			string extension = Path.GetExtension(file).ToLowerInvariant();
			return Placeholder(textFiles.Contains(extension) ? typeof(TextAsset) : audioFiles.Contains(extension) ? typeof(AudioClip) : typeof(Texture2D), file);
		}

		public static T Load<T>(string path) where T : Object
		{
			string file = FindFile(path);
			return file == null ? null : (T)Placeholder(typeof(T), file);
		}

		public static T[] LoadAll<T>(string path) where T : Object
		{
			string directory = Path.Combine(Root, path);
			if (!Directory.Exists(directory)) return new T[0];
			return Directory.GetFiles(directory).Where(f => !f.EndsWith(".meta")).OrderBy(f => f, StringComparer.Ordinal)
				.Select(f => (T)Placeholder(typeof(T), f)).ToArray();
		}

		/// <summary>
		/// Empty body: nothing is freed, and unlike Unity it returns no AsyncOperation.
		/// </summary>
		public static void UnloadUnusedAssets() { }
	}

	public class AndroidJavaObject : IDisposable
	{
		public void Call(string methodName, params object[] args)
		{
			// Only prints the method name and its arguments, where Unity calls the Java method on
			// the activity.
			Console.WriteLine("activity: " + methodName + "(" + string.Join(", ", args) + ")");
		}

		public void Dispose() { }
	}

	/// <summary>The phone: UnityPlayer.currentActivity is a stand-in activity that prints each call.</summary>
	public class AndroidJavaClass : AndroidJavaObject
	{
		readonly string className;

		public AndroidJavaClass(string className) { this.className = className; }

		public T GetStatic<T>(string fieldName)
		{
			if (className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity") return (T)(object)new AndroidJavaObject();
			throw new Exception("No field " + fieldName + " in " + className);
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public struct Scene
	{
		public string name { get; private set; }
		public int buildIndex { get; private set; }
		public Scene(string name, int buildIndex) : this() { this.name = name; this.buildIndex = buildIndex; }
	}

	public static class SceneManager
	{
		public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

		public static void LoadScene(string sceneName) { Engine.LoadScene(sceneName); }

		public static Scene GetActiveScene() { return Engine.activeScene; }

		internal static void ClearHandlers() { sceneLoaded = null; }

		internal static void RaiseSceneLoaded(Scene scene)
		{
			if (sceneLoaded == null) return;
			foreach (UnityAction<Scene, LoadSceneMode> handler in sceneLoaded.GetInvocationList())
				Engine.Guard(() => handler(scene, LoadSceneMode.Single));
		}
	}
}
