// Stand-in for Unity's engine services: Time, Input, Debug, PlayerPrefs, Application, Resources
// and SceneManager. PlayerPrefs writes every change through to a file when a path is set, and
// scenes are built by code that the start registers, as no scene files exist here.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
	}

	public static class Input
	{
		static bool button;
		static float mouseX;

		/// <summary>What the mouse does during the next frame.</summary>
		public static void Set(bool mouseButton, float mouseXAxis)
		{
			button = mouseButton;
			mouseX = mouseXAxis;
		}

		public static bool GetMouseButton(int index) { return index == 0 && button; }

		public static float GetAxis(string axisName) { return axisName == "Mouse X" ? mouseX : 0f; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, JsonElement> values = new Dictionary<string, JsonElement>();
		static string filePath;

		/// <summary>The file that keeps the prefs; setting it reads what it holds. Null keeps them in memory.</summary>
		public static string path
		{
			get { return filePath; }
			set
			{
				filePath = value;
				values = filePath != null && File.Exists(filePath)
					? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(filePath))
					: new Dictionary<string, JsonElement>();
			}
		}

		static void Set(string key, object value)
		{
			values[key] = JsonSerializer.SerializeToElement(value);
			if (filePath != null) File.WriteAllText(filePath, JsonSerializer.Serialize(values));
		}

		static bool TryGet(string key, JsonValueKind kind, out JsonElement value)
		{
			return values.TryGetValue(key, out value) && value.ValueKind == kind;
		}

		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value); }

		public static int GetInt(string key, int defaultValue = 0)
		{
			return TryGet(key, JsonValueKind.Number, out var v) && v.TryGetInt32(out int i) ? i : defaultValue;
		}

		public static float GetFloat(string key, float defaultValue = 0f)
		{
			return TryGet(key, JsonValueKind.Number, out var v) ? v.GetSingle() : defaultValue;
		}

		public static string GetString(string key, string defaultValue = "")
		{
			return TryGet(key, JsonValueKind.String, out var v) ? v.GetString() : defaultValue;
		}

		public static bool HasKey(string key) { return values.ContainsKey(key); }

		public static void DeleteAll()
		{
			values.Clear();
			if (filePath != null) File.Delete(filePath);
		}
	}

	public enum SystemLanguage { English, Russian }

	public static class Application
	{
		/// <summary>Russian when the LANG environment variable starts with "ru", else English.</summary>
		public static SystemLanguage systemLanguage
		{
			get { return (Environment.GetEnvironmentVariable("LANG") ?? "").StartsWith("ru") ? SystemLanguage.Russian : SystemLanguage.English; }
		}

		public static void OpenURL(string url) { Console.WriteLine("Open URL: " + url); }
	}

	public static class Resources
	{
		/// <summary>An AudioClip for each .wav file in the Resources folder beside the program.</summary>
		public static Object[] LoadAll(string path)
		{
			var dir = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			if (!Directory.Exists(dir)) return new Object[0];
			return Directory.GetFiles(dir, "*.wav").OrderBy(f => f).Select(f => (Object)AudioClip.FromWav(f)).ToArray();
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();

		/// <summary>The code that builds a scene's objects, as a scene file would hold them.</summary>
		public static void Register(string sceneName, Action build) { scenes[sceneName] = build; }

		/// <summary>At the end of the frame, destroys the current scene's objects and builds the named scene.</summary>
		public static void LoadScene(string sceneName)
		{
			if (scenes.ContainsKey(sceneName)) Engine.sceneToLoad = sceneName;
			else Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
		}

		internal static void Build(string sceneName) { scenes[sceneName](); }
	}
}
