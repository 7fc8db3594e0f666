// A stand-in for Unity's engine, written from the calls in src/Assets; it is not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public string name;

		public static Object FindObjectOfType(Type type) {
			return FindObjectsOfType(type).FirstOrDefault();
		}

		public static Object[] FindObjectsOfType(Type type) {
			var found = Engine.Active<Component>().Where(type.IsInstanceOfType).ToArray();
			var typed = Array.CreateInstance(type, found.Length);
			Array.Copy(found, typed, found.Length);
			return (Object[])typed;
		}

		/// <summary>
		/// Unity's Instantiate clones the whole hierarchy and applies the rotation; this stub
		/// shallow-copies only the prefab's own components, ignores rotation and copies no
		/// children.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			var prefab = (GameObject)original;
			var copy = new GameObject(prefab.name + "(Clone)") { tag = prefab.tag };
			foreach (var c in prefab.components.Skip(1)) copy.Add((Component)c.MemberwiseClone());
			copy.transform.position = position;
			return copy;
		}

		/// <summary>
		/// Unity's Destroy also accepts a component and removes just that component; here the
		/// argument is cast to GameObject.
		/// </summary>
		public static void Destroy(Object o) { Engine.destroyed.Add((GameObject)o); }

		public static void DontDestroyOnLoad(Object o) { ((GameObject)o).kept = true; }
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public bool activeSelf = true;
		internal bool kept;
		internal List<Component> components = new List<Component>();
		public Transform transform;

		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		/// <summary>
		/// Unity's SetActive also sends OnEnable and OnDisable; this only sets the flag.
		/// </summary>
		public void SetActive(bool value) { activeSelf = value; }

		public T GetComponent<T>() where T : class { return components.OfType<T>().FirstOrDefault(); }

		public T AddComponent<T>() where T : Component, new() { return (T)Add(new T()); }

		internal Component Add(Component c) {
			c.gameObject = this;
			components.Add(c);
			return c;
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
	}

	public class Transform : Component {
		public Vector3 localPosition;
		public Vector3 eulerAngles;
		public Transform parent;

		public Vector3 position {
			// Unity's position also applies the parent's rotation and scale; here it is a plain
			// sum of local positions.
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}

		public Vector3 up {
			get {
				float a = eulerAngles.z / Mathf.Rad2Deg;
				return new Vector3(-(float)Math.Sin(a), (float)Math.Cos(a), 0);
			}
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awake;

		public void StartCoroutine(IEnumerator routine) { Engine.Run(this, routine, null); }

		public void StartCoroutine(string method, object value) { Engine.Run(this, (IEnumerator)Send(method, value), method); }

		public void StopCoroutine(string method) {
			foreach (var r in Engine.routines.Where(r => r.owner == this && r.name == method)) r.done = true;
		}

		internal object Send(string method, params object[] args) {
			var m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			return m == null ? null : m.Invoke(this, args);
		}
	}

	public class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class RequireComponent : Attribute {
		public RequireComponent(Type type) {}
	}

	public static class Engine {
		internal class Routine {
			public MonoBehaviour owner;
			public string name;
			public IEnumerator body;
			public float until;
			public bool done;
		}

		public static List<GameObject> objects = new List<GameObject>();
		public static List<string> drawn = new List<string>();
		internal static List<GameObject> destroyed = new List<GameObject>();
		internal static List<Routine> routines = new List<Routine>();
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		static Collider hovered, pressed;

		public static void Start(string level) {
			objects.Clear();
			routines.Clear();
			touching.Clear();
			hovered = pressed = null;
			Time.time = 0;
			Input.mousePosition = Vector3.zero;
			Input.keys.Clear();
			Input.lastKeys.Clear();
			Screen.fullScreen = false;
			Screen.showCursor = true;
			Application.hasQuit = false;
			Application.LoadLevel(level);
		}

		public static void Frame() {
			Time.time += Time.deltaTime;
			var fresh = Active<MonoBehaviour>().Where(b => !b.awake).ToList();
			foreach (var b in fresh) {
				b.awake = true;
				// Unity calls Awake as soon as an object is loaded or instantiated; here it waits
				// until the next Frame.
				b.Send("Awake");
			}
			foreach (var b in fresh) b.Send("Start");
			Triggers();
			Mouse();
			Send("Update");
			foreach (var r in routines.ToList()) if (!r.done && Time.time >= r.until) Step(r);
			routines.RemoveAll(r => r.done);
			drawn.Clear();
			Send("OnGUI");
			Send("OnDrawGizmos");
			Remove(g => Chain(g).Any(destroyed.Contains));
			destroyed.Clear();
			Input.lastKeys = new HashSet<string>(Input.keys);
		}

		internal static void Run(MonoBehaviour owner, IEnumerator body, string name) {
			var r = new Routine { owner = owner, body = body, name = name };
			routines.Add(r);
			Step(r);
		}

		static void Step(Routine r) {
			if (!r.body.MoveNext()) {
				r.done = true;
				return;
			}
			var wait = r.body.Current as WaitForSeconds;
			r.until = Time.time + (wait != null ? wait.seconds : Time.deltaTime);
		}

		internal static void Remove(Func<GameObject, bool> gone) {
			objects.RemoveAll(g => gone(g));
			routines.RemoveAll(r => !objects.Contains(r.owner.gameObject));
		}

		internal static IEnumerable<GameObject> Chain(GameObject g) {
			for (var t = g.transform; t != null; t = t.parent) yield return t.gameObject;
		}

		internal static List<T> Active<T>() {
			return objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToList();
		}

		static void Send(string method) {
			// Unity skips Update and OnGUI on disabled behaviours; this sends them whatever
			// enabled is.
			foreach (var b in Active<MonoBehaviour>()) if (b.awake && b.gameObject.activeInHierarchy) b.Send(method);
		}

		static void Send(Component to, string method, params object[] args) {
			foreach (var b in to.gameObject.components.OfType<MonoBehaviour>().ToList()) b.Send(method, args);
		}

		static void Triggers() {
			var all = Active<Collider>();
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < all.Count; i++) {
				for (int j = i + 1; j < all.Count; j++) {
					var pair = (all[i], all[j]);
					if ((all[i].isTrigger || all[j].isTrigger) && Physics.Overlap(all[i], all[j])) {
						now.Add(pair);
						if (!touching.Contains(pair)) {
							Send(all[i], "OnTriggerEnter", all[j]);
							Send(all[j], "OnTriggerEnter", all[i]);
						}
					}
				}
			}
			touching = now;
		}

		static void Mouse() {
			var cam = Camera.main;
			if (cam == null) return;
			var p = cam.ScreenToWorldPoint(Input.mousePosition);
			var over = Active<Collider>().Where(c => Math.Abs(p.x - c.transform.position.x) <= c.size.x / 2 && Math.Abs(p.y - c.transform.position.y) <= c.size.y / 2)
				.OrderBy(c => c.transform.position.z - c.size.z / 2).FirstOrDefault();
			if (over != hovered) {
				if (hovered != null) Send(hovered, "OnMouseExit");
				if (over != null) Send(over, "OnMouseEnter");
				hovered = over;
			}
			if (Input.GetMouseButtonDown(0) && over != null) {
				pressed = over;
				Send(over, "OnMouseDown");
			}
			if (Input.GetMouseButtonUp(0) && pressed != null) {
				var up = pressed;
				pressed = null;
				Send(up, "OnMouseUp");
			}
		}
	}
}
