// Stand-in for the game engine's static services (UnityEngine): Application, Screen, Input, Time,
// Random, Debug, PlayerPrefs (kept in one file), Resources (read from Assets/Resources) and the
// Android bridge, which has no Java VM here and so always fails.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using Headless;

namespace UnityEngine
{
	public static class Application
	{
		public static void LoadLevel(string name) { Host.RequestLoad(name); }
		public static void Quit() { Host.RequestQuit(); }
		/// <summary>
		/// Only prints the address, where Unity opens it.
		/// </summary>
		public static void OpenURL(string url) { Host.Print("OpenURL: " + url); }
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 1280 by 800, where Unity reports the real screen size.
		/// </summary>
		public static int width { get { return 1280; } }
		public static int height { get { return 800; } }
		public static int sleepTimeout = SleepTimeout.SystemSetting;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 deltaPosition;

		internal Touch(TouchPhase phase, Vector2 deltaPosition)
		{
			this.phase = phase;
			this.deltaPosition = deltaPosition;
		}
	}

	public static class Input
	{
		public static Vector3 acceleration { get; internal set; }
		public static int touchCount { get { return touches.Length; } }
		public static Touch[] touches { get; internal set; } = new Touch[0];

		/// <summary>
		/// Empty here; Unity resets the input axes.
		/// </summary>
		public static void ResetInputAxes() { }
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get { return Host.FrameTime; } }
		/// <summary>
		/// No smoothing here: this is the same frame time as deltaTime.
		/// </summary>
		public static float smoothDeltaTime { get { return Host.FrameTime; } }
		/// <summary>
		/// Gives the frame time, where Unity gives the project's fixed physics step.
		/// </summary>
		public static float fixedDeltaTime { get { return Host.FrameTime; } }
	}

	public static class Random
	{
		private static int seedValue = Environment.TickCount;
		private static System.Random rng = new System.Random(seedValue);

		public static int seed
		{
			get { return seedValue; }
			set { seedValue = value; rng = new System.Random(value); }
		}

		/// <summary>The maximum is excluded.</summary>
		public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }

		/// <summary>Both ends included.</summary>
		public static float Range(float min, float max)
		{
			return min + (float)(rng.Next(0, (1 << 24) + 1) / (double)(1 << 24)) * (max - min);
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Host.Print(message == null ? "Null" : message.ToString()); }
		public static void LogError(object message) { Host.Print("Error: " + message); }
		public static void LogException(Exception exception) { Host.Print("Exception: " + exception.GetType().Name + ": " + exception.Message); }
	}

	public class PlayerPrefsException : Exception
	{
		public PlayerPrefsException(string message) : base(message) { }
	}

	/// <summary>
	/// Int, float and string values in one file between runs: the path in PLAYERPREFS_PATH, else
	/// .playerprefs in the user's home folder. A missing key, or one of another type, gives the default.
	/// </summary>
	public static class PlayerPrefs
	{
		private static Dictionary<string, object> values;

		private static string FilePath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("PLAYERPREFS_PATH");
				if (string.IsNullOrEmpty(path))
					path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".playerprefs");
				return path;
			}
		}

		private static Dictionary<string, object> Values
		{
			get
			{
				if (values == null)
				{
					values = new Dictionary<string, object>();
					if (File.Exists(FilePath))
						foreach (string line in File.ReadAllLines(FilePath, Encoding.UTF8))
						{
							string[] parts = line.Split('\t');
							if (parts.Length != 3)
								continue;
							string key = Unescape(parts[1]), text = Unescape(parts[2]);
							if (parts[0] == "i")
								values[key] = int.Parse(text, CultureInfo.InvariantCulture);
							else if (parts[0] == "f")
								values[key] = float.Parse(text, CultureInfo.InvariantCulture);
							else
								values[key] = text;
						}
				}
				return values;
			}
		}

		private static T Get<T>(string key, T defaultValue)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is T ? (T)v : defaultValue;
		}

		public static int GetInt(string key) { return Get(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
		public static float GetFloat(string key) { return Get(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
		public static string GetString(string key) { return Get(key, string.Empty); }
		public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }

		public static void SetInt(string key, int value) { Values[key] = value; }
		public static void SetFloat(string key, float value) { Values[key] = value; }
		public static void SetString(string key, string value) { Values[key] = value; }

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { Values.Remove(key); }
		public static void DeleteAll() { Values.Clear(); }

		public static void Save()
		{
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, object> pair in Values)
			{
				string type = pair.Value is int ? "i" : pair.Value is float ? "f" : "s";
				string text = pair.Value is float ? ((float)pair.Value).ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(pair.Value, CultureInfo.InvariantCulture);
				sb.Append(type).Append('\t').Append(Escape(pair.Key)).Append('\t').Append(Escape(text)).Append('\n');
			}
			try
			{
				File.WriteAllText(FilePath, sb.ToString(), new UTF8Encoding(false));
			}
			catch (IOException e)
			{
				throw new PlayerPrefsException("Could not save preferences: " + e.Message);
			}
		}

		private static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n"); }

		private static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] == '\\' && i + 1 < s.Length)
				{
					char c = s[++i];
					sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c);
				}
				else
					sb.Append(s[i]);
			}
			return sb.ToString();
		}
	}

	/// <summary>Reads Assets/Resources, found from the working folder or beside the program, upwards.</summary>
	public static class Resources
	{
		private static string Root()
		{
			foreach (string start in new string[] { Environment.CurrentDirectory, AppDomain.CurrentDomain.BaseDirectory })
				for (DirectoryInfo dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
				{
					string candidate = Path.Combine(Path.Combine(dir.FullName, "Assets"), "Resources");
					if (Directory.Exists(candidate))
						return candidate;
				}
			return null;
		}

		public static Object Load(string path)
		{
			string root = Root();
			string dir = root == null ? null : Path.GetDirectoryName(Path.Combine(root, path));
			if (dir == null || !Directory.Exists(dir))
				return null;
			// Only .wav, .png and .jpg files load. Any other asset that Unity would load gives
			// null here.
			foreach (string file in Directory.GetFiles(dir, Path.GetFileName(path) + ".*"))
			{
				Object asset = FromFile(file);
				if (asset != null)
					return asset;
			}
			return null;
		}

		public static Object[] LoadAll(string path)
		{
			List<Object> found = new List<Object>();
			string root = Root();
			string dir = root == null ? null : Path.Combine(root, path);
			if (dir != null && Directory.Exists(dir))
			{
				string[] files = Directory.GetFiles(dir, "*", SearchOption.AllDirectories);
				Array.Sort(files, StringComparer.Ordinal);
				foreach (string file in files)
				{
					Object asset = FromFile(file);
					if (asset != null)
						found.Add(asset);
				}
			}
			return found.ToArray();
		}

		// A .wav file comes as an AudioClip (its header read), an image as a blank Texture2D.
		private static Object FromFile(string file)
		{
			string ext = Path.GetExtension(file).ToLowerInvariant();
			string name = Path.GetFileNameWithoutExtension(file);
			if (ext == ".wav")
			{
				AudioClip clip = ReadWav(file);
				clip.name = name;
				return clip;
			}
			if (ext == ".png" || ext == ".jpg")
			{
				Texture2D tex = new Texture2D(1, 1);
				tex.name = name;
				return tex;
			}
			return null;
		}

		private static AudioClip ReadWav(string file)
		{
			AudioClip clip = new AudioClip();
			using (BinaryReader r = new BinaryReader(File.OpenRead(file)))
			{
				r.ReadBytes(12);
				int bits = 16;
				while (r.BaseStream.Position + 8 <= r.BaseStream.Length)
				{
					string id = Encoding.ASCII.GetString(r.ReadBytes(4));
					int size = r.ReadInt32();
					long next = r.BaseStream.Position + size + (size & 1);
					if (id == "fmt ")
					{
						r.ReadInt16();
						clip.channels = r.ReadInt16();
						clip.frequency = r.ReadInt32();
						r.ReadInt32();
						r.ReadInt16();
						bits = r.ReadInt16();
					}
					else if (id == "data")
						clip.samples = size / Math.Max(1, clip.channels * bits / 8);
					r.BaseStream.Position = next;
				}
			}
			return clip;
		}
	}

	/// <summary>There is no Java VM here: attaching answers the JNI error code.</summary>
	public static class AndroidJNI
	{
		public static int AttachCurrentThread() { return -1; }
	}

	public class AndroidJavaException : Exception
	{
		public AndroidJavaException(string message) : base(message) { }
	}

	public class AndroidJavaObject
	{
		public AndroidJavaObject(string className, params object[] args)
		{
			throw new AndroidJavaException("No Java VM: " + className);
		}

		public T Call<T>(string methodName, params object[] args) { throw new AndroidJavaException("No Java VM"); }
		public T Get<T>(string fieldName) { throw new AndroidJavaException("No Java VM"); }
		public T GetStatic<T>(string fieldName) { throw new AndroidJavaException("No Java VM"); }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
