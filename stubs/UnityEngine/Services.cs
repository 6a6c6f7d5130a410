// Stand-in for the engine's services (Unity's PlayerPrefs, Resources, Time, Screen, Application,
// Debug, Input and audio). Plain: values live in memory, audio is only remembered, and nothing
// reaches a network.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		/// <summary>
		/// Values live only in memory and are lost when the program ends. Unity keeps them on disk
		/// between runs.
		/// </summary>
		public static int GetInt(string key) => values.TryGetValue(key, out var v) && v is int i ? i : 0;
		public static float GetFloat(string key) => values.TryGetValue(key, out var v) && v is float f ? f : 0f;
		public static string GetString(string key) => values.TryGetValue(key, out var v) && v is string s ? s : "";
		public static void SetInt(string key, int value) => values[key] = value;
		public static void SetFloat(string key, float value) => values[key] = value;
		public static void SetString(string key, string value) => values[key] = value ?? "";
		public static void DeleteAll() => values.Clear();
	}

	/// <summary>Loads the game's files from the Resources folder beside the build: sounds as
	/// AudioClips, prefabs as GameObjects that are not in the scene.</summary>
	public static class Resources
	{
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
		static readonly string[] sounds = { ".wav", ".ogg", ".mp3" };

		public static Object Load(string path)
		{
			if (loaded.TryGetValue(path, out var asset))
				return asset;
			// Looks only at file names directly in one Resources folder beside the executable, so
			// a path with folders in it finds nothing. Unity loads assets packed into the build.
			string folder = Path.Combine(AppContext.BaseDirectory, "Resources");
			string file = Directory.Exists(folder)
				? Directory.GetFiles(folder).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == path)
				: null;
			if (file == null)
				return null;
			string kind = Path.GetExtension(file).ToLowerInvariant();
			// A prefab comes back as an empty object with no components or children, kept out of
			// the scene.
			asset = sounds.Contains(kind) ? new AudioClip { name = path }
				: kind == ".prefab" ? new GameObject(path, false)
				: null;
			return loaded[path] = asset;
		}
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		internal static float time { get; set; }
		public static float timeScale { get; set; } = 1f;
	}

	public enum ScreenOrientation { Portrait, Landscape }

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class Screen
	{
		public static int width { get; private set; } = 800;
		public static int height { get; private set; } = 480;
		public static ScreenOrientation orientation { get; set; }
		public static int sleepTimeout { get; set; }
		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
		}
	}

	public static class Application
	{
		/// <summary>The scene last asked for.</summary>
		public static string loadedLevelName { get; private set; } = "";
		public static void LoadLevel(string name)
		{
			// Only the name is recorded. Unity would replace the scene.
			loadedLevelName = name;
			Debug.Log("LoadLevel: " + name);
		}
		public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);
		/// <summary>
		/// Only logs, while Unity closes the player.
		/// </summary>
		public static void Quit() => Debug.Log("Quit");
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
	}

	public enum KeyCode { Escape = 27 }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
		public Touch(int fingerId, Vector2 position, TouchPhase phase)
		{
			this.fingerId = fingerId;
			this.position = position;
			this.phase = phase;
		}
	}

	/// <summary>What the device gives this frame; EngineHost feeds it.</summary>
	public static class Input
	{
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static readonly HashSet<string> buttonsDown = new HashSet<string>(), buttonsUp = new HashSet<string>();
		internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		public static Vector3 acceleration { get; internal set; }
		public static Touch[] touches { get; internal set; } = new Touch[0];

		public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var v) ? v : 0f;
		public static bool GetButtonDown(string buttonName) => buttonsDown.Contains(buttonName);
		public static bool GetButtonUp(string buttonName) => buttonsUp.Contains(buttonName);
		public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);

		internal static void EndFrame()
		{
			buttonsDown.Clear();
			buttonsUp.Clear();
			keysDown.Clear();
			touches = new Touch[0];
		}
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		/// <summary>The clips played so far; the stand-in plays no sound.</summary>
		public readonly List<AudioClip> OneShots = new List<AudioClip>();
		public void PlayOneShot(AudioClip clip) => OneShots.Add(clip);
	}

	public static class AudioListener
	{
		public static bool pause { get; set; }
		public static float volume { get; set; } = 1f;
	}
}
