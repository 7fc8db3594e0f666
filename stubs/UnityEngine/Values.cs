// A stand-in for Unity's engine, written from the calls in src/Assets; it is not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public struct Vector3 {
		public float x, y, z;
		public static Vector3 zero = new Vector3(0, 0, 0);

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		/// <summary>
		/// Unity's indexer throws for an index other than 0, 1 or 2; here any other index gives z.
		/// </summary>
		public float this[int i] { get { return i == 0 ? x : i == 1 ? y : z; } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static bool operator ==(Vector3 a, Vector3 b) { return (a - b).magnitude < 1e-5f; }
		public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
		public override bool Equals(object o) { return o is Vector3 && this == (Vector3)o; }
		public override int GetHashCode() { return 0; }
		public override string ToString() { return string.Format("({0:F2}, {1:F2}, {2:F2})", x, y, z); }

		public static Vector3 Reflect(Vector3 direction, Vector3 normal) {
			return direction - normal * (2 * (direction.x * normal.x + direction.y * normal.y + direction.z * normal.z));
		}

		public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta) {
			var way = target - current;
			return way.magnitude <= maxDistanceDelta ? target : current + way * (maxDistanceDelta / way.magnitude);
		}
	}

	public struct Quaternion {
		public static Quaternion identity;
	}

	public struct Rect {
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height) {
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}

		public override string ToString() { return string.Format("[{0}, {1}, {2}, {3}]", x, y, width, height); }
	}

	public static class Mathf {
		public const float Infinity = float.PositiveInfinity;
		public const float Rad2Deg = (float)(180 / Math.PI);
		public static float Atan2(float y, float x) { return (float)Math.Atan2(y, x); }
		public static int FloorToInt(float f) { return (int)Math.Floor(f); }
		public static int Clamp(int value, int min, int max) { return value < min ? min : value > max ? max : value; }
	}

	public static class Random {
		static System.Random random = new System.Random();
		public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
	}

	public static class Time {
		public static float time;
		/// <summary>
		/// Unity's deltaTime varies from frame to frame; here every frame advances time by a fixed
		/// 1/60 s.
		/// </summary>
		public static float deltaTime = 1 / 60f;
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public static class Input {
		public static Vector3 mousePosition;
		public static HashSet<string> keys = new HashSet<string>();
		internal static HashSet<string> lastKeys = new HashSet<string>();
		static Dictionary<string, string> buttons = new Dictionary<string, string> { { "LessBounces", "q" }, { "MoreBounces", "e" }, { "Escape", "escape" } };

		public static bool GetKeyDown(string key) { return keys.Contains(key) && !lastKeys.Contains(key); }
		public static bool GetKeyUp(string key) { return !keys.Contains(key) && lastKeys.Contains(key); }
		public static bool GetButtonDown(string button) { return GetKeyDown(buttons[button]); }
		public static bool GetButtonUp(string button) { return GetKeyUp(buttons[button]); }
		public static bool GetMouseButtonDown(int button) { return GetKeyDown("mouse" + button); }
		public static bool GetMouseButtonUp(int button) { return GetKeyUp("mouse" + button); }

		public static float GetAxis(string axis) {
			var keysOfAxis = axis == "Horizontal" ? new[] { "d", "a" } : new[] { "w", "s" };
			// Unity smooths GetAxis over several frames; here it jumps straight to -1, 0 or 1.
			return (keys.Contains(keysOfAxis[0]) ? 1 : 0) - (keys.Contains(keysOfAxis[1]) ? 1 : 0);
		}
	}

	public class Camera : Behaviour {
		public float orthographicSize = 5;

		/// <summary>
		/// Unity's Camera.main is the first enabled camera tagged MainCamera; here it is the first
		/// camera found, with no tag or enabled check.
		/// </summary>
		public static Camera main { get { return FindObjectOfType(typeof(Camera)) as Camera; } }

		public Vector3 ScreenToWorldPoint(Vector3 p) {
			float unit = orthographicSize * 2 / Screen.height;
			return transform.position + new Vector3((p.x - Screen.width / 2f) * unit, (p.y - Screen.height / 2f) * unit, p.z);
		}
	}

	public static class Screen {
		public static int width = 800, height = 600;
		public static bool fullScreen, showCursor = true;
	}

	public static class Application {
		public static string loadedLevelName;
		public static bool hasQuit;
		public static Dictionary<string, Action> levels = new Dictionary<string, Action>();

		/// <summary>
		/// Unity finishes a level load at the next frame; here the old objects go and the new level
		/// is built at once.
		/// </summary>
		public static void LoadLevel(string name) {
			Engine.Remove(g => !Engine.Chain(g).Any(a => a.kept));
			loadedLevelName = name;
			Action build;
			if (levels.TryGetValue(name, out build)) build();
		}

		public static void Quit() { hasQuit = true; }
	}

	public class AudioSource : Behaviour {
		public bool isPlaying;
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class Animator : Behaviour {
		Dictionary<string, bool> bools = new Dictionary<string, bool>();
		public void SetBool(string name, bool value) { bools[name] = value; }
		public bool GetBool(string name) { return bools.ContainsKey(name) && bools[name]; }
	}

	public class LineRenderer : Behaviour {
		public Vector3[] positions = new Vector3[0];
		public void SetVertexCount(int count) { Array.Resize(ref positions, count); }
		public void SetPosition(int index, Vector3 position) { positions[index] = position; }
	}

	public class ParticleSystem : Component {
		public int emitted;
		public void Emit(int count) { emitted += count; }
	}

	public class Texture : Object {}
	public class GUIStyle {}

	public static class GUI {
		public static void DrawTexture(Rect position, Texture image) { Engine.drawn.Add(image.name + " " + position); }
		public static void Label(Rect position, string text, GUIStyle style) { Engine.drawn.Add("\"" + text + "\" " + position); }
	}

	public static class Gizmos {
		public static void DrawIcon(Vector3 center, string name, bool allowScaling) { Engine.drawn.Add("icon " + name + " " + center); }
	}
}
