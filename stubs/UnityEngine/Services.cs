// Stand-in for the Unity engine: time, application and scenes, preferences, input, GUI, resources, downloads and the built-in components.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale = 1f;
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime => Host.FrameTime;
		public static float time => (float)Engine.time;
		public static float realtimeSinceStartup => (float)Engine.real;
	}

	public enum ThreadPriority
	{
		Low, BelowNormal, Normal, High
	}

	public static class Application
	{
		public static bool isPlaying => true;
		public static string absoluteURL { get; set; } = "";
		public static string bundleIdentifier { get; set; } = "";
		public static int targetFrameRate { get; set; } = -1;
		public static ThreadPriority backgroundLoadingPriority { get; set; }
		public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);
		public static void LoadLevel(int index) => Engine.Pending = (index, false);
		public static void LoadLevel(string name) => LoadLevel(Engine.Index(name));
		public static void LoadLevelAdditive(string name) => Engine.Pending = (Engine.Index(name), true);

		public static AsyncOperation LoadLevelAsync(int index)
		{
			var a = new AsyncOperation { i = index };
			Engine.Async.Add(a);
			return a;
		}

		public static void Quit()
		{
			if (Host.QuitRequested)
				return;
			Host.QuitRequested = true;
			foreach (var m in Engine.Live<MonoBehaviour>())
				Engine.Send(m, "OnApplicationQuit");
		}
	}

	public class AsyncOperation : YieldInstruction
	{
		internal int i, f = Engine.frame;
		internal bool done;

		public bool allowSceneActivation = true;
		public bool isDone => done;
		// Loads over 9 frames, then holds at 0.9 until activation is allowed.
		public float progress => done ? 1f : Math.Min(0.9f, (Engine.frame - f) * 0.1f);
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Values live only in this dictionary for the life of the process, and only int values can
		/// be set or read; Unity writes them to disk and also offers floats and strings.
		/// </summary>
		internal static Dictionary<string, object> d = new Dictionary<string, object>();
		public static void SetInt(string key, int value) => d[key] = value;
		public static int GetInt(string key, int defaultValue = 0) => d.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
		public static bool HasKey(string key) => d.ContainsKey(key);
		public static void DeleteAll() => d.Clear();
	}

	public enum TouchPhase
	{
		Began, Moved, Stationary, Ended, Canceled
	}

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	public enum KeyCode
	{
		None, Backspace, Tab, Return, Escape, Space, Delete, UpArrow, DownArrow, RightArrow, LeftArrow, LeftShift, LeftControl,
		Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
	}

	public static class Input
	{
		internal static HashSet<KeyCode> keys = new HashSet<KeyCode>();
		internal static bool down;

		public static Touch[] touches { get; internal set; } = new Touch[0];
		public static int touchCount => touches.Length;
		public static Vector3 mousePosition { get; internal set; }
		public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
		/// <summary>
		/// Only the left button (0) can ever report a press here, while Unity reports the other
		/// buttons too.
		/// </summary>
		public static bool GetMouseButtonDown(int button) => button == 0 && down;

		internal static void Clear()
		{
			keys.Clear();
			down = false;
			// A touch that began stays down, as Stationary, until one that ended or was cancelled.
			touches = touches.Where(t => t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled).Select(t => new Touch { fingerId = t.fingerId, position = t.position, phase = TouchPhase.Stationary }).ToArray();
			GUI.clicks.Clear();
			GUI.typed.Clear();
		}
	}

	public static class Screen
	{
		/// <summary>
		/// The screen size is fixed at 1024×768 here, while Unity reports the window's real size.
		/// ScreenPointToRay divides by these values, so the point (512, 384) gives a ray straight
		/// along the camera's forward axis.
		/// </summary>
		public static int width => 1024;
		public static int height => 768;
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message?.ToString() ?? "Null");
		public static void Log(object message, Object context) => Log(message);
		public static void LogError(object message) => Log("Error: " + message);
		public static void LogWarning(object message) => Log("Warning: " + message);
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
	}

	public static class Gizmos
	{
		public static Color color { get; set; }
		public static void DrawCube(Vector3 center, Vector3 size) { }
	}

	// Immediate mode: a button is clicked, or a text field typed in, by the host's Gui and Type for the next frame.
	public static class GUI
	{
		internal static List<string> clicks = new List<string>();
		internal static Dictionary<string, string> typed = new Dictionary<string, string>();
		internal static string last;

		public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
		static string Key(string s) => s.Trim().TrimEnd(':');
		public static void Label(Rect position, string text) => last = Key(text);
		public static void DrawTexture(Rect position, Texture image) { }

		public static bool Button(Rect position, string text)
		{
			bool r = clicks.Remove(Key(text)) || last != null && clicks.Remove(last);
			last = null;
			return r;
		}

		public static string TextField(Rect position, string text)
		{
			if (last != null && typed.Remove(last, out var t))
				text = t;
			last = null;
			return text;
		}
	}

	public static class GUIUtility
	{
		public static void RotateAroundPivot(float angle, Vector2 pivotPoint)
		{
			var p = new System.Numerics.Vector3(pivotPoint.x, pivotPoint.y, 0);
			var m = System.Numerics.Matrix4x4.CreateTranslation(-p) * System.Numerics.Matrix4x4.CreateRotationZ(angle * (float)Math.PI / 180) * System.Numerics.Matrix4x4.CreateTranslation(p);
			GUI.matrix = new Matrix4x4 { m = m * GUI.matrix.m };
		}
	}

	public static class Resources
	{
		internal static List<(string, Object)> all = new List<(string, Object)>();

		public static T[] LoadAll<T>(string path) where T : Object
		{
			return all.Where(r => r.Item1 == path).Select(r => r.Item2 as T ?? (r.Item2 as GameObject)?.GetComponent<T>()).Where(t => t != null).ToArray();
		}

		public static void UnloadUnusedAssets() { }
	}

	// A GET done at once (so runs repeat), through HttpClient and so the environment's proxy; file:// reads the file.
	public class WWW
	{
		static HttpClient client;
		Texture2D tex;

		public byte[] bytes { get; } = new byte[0];
		public string error { get; }
		public bool isDone => true;
		public string text => Encoding.UTF8.GetString(bytes);
		public Texture2D texture => tex ??= bytes.Length > 23 && Encoding.ASCII.GetString(bytes, 1, 3) == "PNG" ? new Texture2D(Int(16), Int(20)) : new Texture2D(8, 8);
		int Int(int i) => bytes[i] << 24 | bytes[i + 1] << 16 | bytes[i + 2] << 8 | bytes[i + 3];

		public WWW(string url)
		{
			try
			{
				var u = new Uri(url);
				if (u.IsFile)
				{
					bytes = File.ReadAllBytes(u.LocalPath);
					return;
				}
				client ??= new HttpClient { Timeout = TimeSpan.FromSeconds(20) };
				var r = client.Send(new HttpRequestMessage(HttpMethod.Get, u));
				bytes = r.Content.ReadAsByteArrayAsync().Result;
				if (!r.IsSuccessStatusCode)
					error = (int)r.StatusCode + " " + r.ReasonPhrase;
			}
			catch (Exception e)
			{
				error = e.Message;
			}
		}
	}

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}

	public class Mesh : Object
	{
		Vector3[] v = new Vector3[0];

		public Vector3[] vertices { get => (Vector3[])v.Clone(); set => v = (Vector3[])value.Clone(); }
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		/// <summary>
		/// The clip's name is printed instead of the clip being played, as "Sound: FuelPickUp" in
		/// the fuel test, while Unity plays the clip at the given position.
		/// </summary>
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) => Console.WriteLine("Sound: " + clip?.name);
	}

	public class Light : Behaviour
	{
	}

	public class Renderer : Behaviour
	{
		public Bounds bounds => Physics.Box(transform, Vector3.zero, Vector3.one);
	}

	public class MeshRenderer : Renderer
	{
	}

	public class ParticleSystemRenderer : Renderer
	{
		public Mesh mesh;
	}

	// Plays when enabled; alive until its duration has passed.
	public class ParticleSystem : Component
	{
		double start;

		public float duration = 5f;
		internal override void Enabled() => start = Engine.time;
		public bool IsAlive(bool withChildren = true) => Engine.time - start < duration || withChildren && GetComponentsInChildren<ParticleSystem>().Any(p => p != this && p.IsAlive(false));
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;

		public static Camera main => Engine.Live<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera");
		public static Camera current { get; internal set; }

		public Ray ScreenPointToRay(Vector3 position)
		{
			float h = (float)Math.Tan(fieldOfView * Math.PI / 360), w = h * Screen.width / Screen.height;
			return new Ray(transform.position, transform.rotation * new Vector3((2 * position.x / Screen.width - 1) * w, (2 * position.y / Screen.height - 1) * h, 1));
		}
	}
}
