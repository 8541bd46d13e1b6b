// Stand-in for the Unity engine: the device and the application (input, time, screen, system info, log),
// all fed by the start. Not Unity's code.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum KeyCode { Escape = 27 }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public Vector2 deltaPosition;
		public float deltaTime;
		public int tapCount;
		public TouchPhase phase;
	}

	public static class Input
	{
		static Touch[] current = new Touch[0];
		static readonly HashSet<KeyCode> keys_up = new HashSet<KeyCode>();
		static Vector3 mouse;

		public static Vector3 acceleration = new Vector3(0f, 0f, -1f);

		internal static void Reset() { current = new Touch[0]; keys_up.Clear(); mouse = Vector3.zero; acceleration = new Vector3(0f, 0f, -1f); }

		// The start sets the touches of the next frame; the first one also drives the mouse, as on a phone.
		public static void SetTouches(Touch[] touches)
		{
			current = touches;
			if (touches.Length > 0) mouse = new Vector3(touches[0].position.x, touches[0].position.y, 0f);
		}
		public static void PressKey(KeyCode k) { keys_up.Add(k); }
		internal static void NextFrame() { keys_up.Clear(); }

		public static Touch[] touches { get { return (Touch[])current.Clone(); } }
		public static int touchCount { get { return current.Length; } }
		public static Touch GetTouch(int i) { return current[i]; }
		public static Vector3 mousePosition { get { return mouse; } }

		static bool First(params TouchPhase[] phases)
		{
			if (current.Length == 0) return false;
			foreach (TouchPhase p in phases) if (current[0].phase == p) return true;
			return false;
		}
		public static bool GetMouseButtonDown(int button) { return button == 0 && First(TouchPhase.Began); }
		public static bool GetMouseButton(int button) { return button == 0 && First(TouchPhase.Began, TouchPhase.Moved, TouchPhase.Stationary); }
		public static bool GetMouseButtonUp(int button) { return button == 0 && First(TouchPhase.Ended, TouchPhase.Canceled); }
		public static bool GetKeyUp(KeyCode k) { return keys_up.Contains(k); }
	}

	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		/// <summary>
		/// Follows the simulated frame clock, so it always equals Time.time; in Unity it is real
		/// time since start and runs on when frames are slow or time is scaled.
		/// </summary>
		public static float realtimeSinceStartup { get { return time; } }
		public static int frameCount { get; private set; }
		internal static void Reset() { time = 0f; deltaTime = 0f; frameCount = 0; }
		internal static void Advance(float dt) { deltaTime = dt; time += dt; frameCount++; }
	}

	public enum ScreenOrientation { Portrait = 1, PortraitUpsideDown = 2 }

	public static class Screen
	{
		public static int width = 640;
		public static int height = 960;
		public static float dpi = 326f;
		public static ScreenOrientation orientation = ScreenOrientation.Portrait;
		public static bool autorotateToPortrait, autorotateToPortraitUpsideDown, autorotateToLandscapeLeft, autorotateToLandscapeRight;
		public static bool fullScreen = true;
		public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
	}

	public enum NetworkReachability { NotReachable = 0, ReachableViaLocalAreaNetwork = 2 }

	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
		Faroese, Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean,
		Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian,
		Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, Unknown, Hungarian = Hugarian
	}

	public static class Application
	{
		public static string persistentDataPath = ".";
		public static NetworkReachability internetReachability = NetworkReachability.NotReachable;
		public static SystemLanguage systemLanguage = SystemLanguage.English;
		public static int targetFrameRate = -1;
		public static bool isPlaying { get { return true; } }
		public static bool isEditor { get { return false; } }

		// The scene is swapped at the end of the frame.
		public static void LoadLevel(string name) { Engine.LoadLevel(name); }
		public static void Quit() { System.Console.WriteLine("[app] quit"); Engine.RequestQuit(); }
		/// <summary>
		/// Only prints the address; Unity hands it to the system, which opens it.
		/// </summary>
		public static void OpenURL(string url) { System.Console.WriteLine("[app] open URL " + url); }
	}

	public static class SystemInfo
	{
		public static string deviceName = "Potter's iPhone";
		public static string deviceModel = "iPhone";
	}

	public enum iPhoneGeneration
	{
		iPhone3GS = 3, iPodTouch3Gen = 6, iPad1Gen = 7, iPhone4 = 8, iPodTouch4Gen = 9, iPhone5 = 13
	}

	public static class iPhoneSettings
	{
		public static iPhoneGeneration generation = iPhoneGeneration.iPhone5;
		public static string systemVersion = "5.1";
		public static string systemName = "iPhone OS";
		public static string name = "Potter's iPhone";
		public static string model = "iPhone";
	}

	public static class Debug
	{
		public static void Log(object message) { System.Console.WriteLine(message); }
		public static void Log(object message, Object context) { Log(message); }
		/// <summary>
		/// Warnings and errors print as plain lines with no level, unlike Unity's console, which
		/// marks each level.
		/// </summary>
		public static void LogWarning(object message) { Log(message); }
		public static void LogError(object message) { Log(message); }
		/// <summary>
		/// Draws nothing here; in Unity the line shows only in the editor's Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
	}
}
