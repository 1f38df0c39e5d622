// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI), which cannot run here: only the members that
// src/ and the example call. Engine is the host's side: the scene, the frame step and the timers.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

public struct Vector2 {
	public float x, y;
}

public struct Vector3 {
	public float x, y, z;
	public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
	/// <summary>
	/// Only x and y are printed, with two decimals; Unity's Vector3.ToString also prints z.
	/// </summary>
	public override string ToString () { return $"({x:0.00}, {y:0.00})"; }
}

// A plain stand-in: the rotation is held as Euler angles, each in 0..360.
public struct Quaternion {
	public Vector3 eulerAngles;
	public static Quaternion identity { get { return new Quaternion(); } }
}

public static class Mathf {
	public static int Abs (int value) { return System.Math.Abs(value); }
	public static int Min (int a, int b) { return System.Math.Min(a, b); }
	public static float PingPong (float t, float length) { return length - System.Math.Abs(t % (2 * length) - length); }
}

public static class Random {
	static System.Random random = new System.Random();
	public static float Range (float min, float max) { return min + (float)random.NextDouble() * (max - min); }
	public static int Range (int min, int max) { return random.Next(min, max); }
}

public static class Time {
	public static float time { get; internal set; }
	public static float deltaTime { get; internal set; }
}

public class WaitForSeconds {
	internal float seconds;
	public WaitForSeconds (float seconds) { this.seconds = seconds; }
}

public static class PlayerPrefs {
	static Dictionary<string, string> prefs = new Dictionary<string, string>();
	public static string GetString (string key) { return prefs.GetValueOrDefault(key, ""); }
	public static void SetString (string key, string value) { prefs[key] = value; }
}

public static class Application {
	public static int loadedLevel { get; private set; }
	public static event System.Action quitting;
	public static void LoadLevel (int index) {
		Engine.Unload();
		loadedLevel = index;
		Engine.loader?.Invoke(index);
	}
	/// <summary>
	/// This only raises quitting and the process keeps running, unlike Unity, where a built player
	/// exits.
	/// </summary>
	public static void Quit () { quitting?.Invoke(); }
}

public class Object {
	public virtual string name { get; set; }

	public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) {
		GameObject source = original as GameObject;
		if (source == null || source.destroyed) throw new System.ArgumentException("nothing to instantiate");
		GameObject copy = new GameObject(source.name + "(Clone)");
		copy.tag = source.tag;
		copy.transform.position = position;
		copy.transform.rotation = rotation;
		copy.transform.localScale = source.transform.localScale;
		// Components are copied field by field, so a reference to the source object or its parts
		// still points there; Unity remaps such references to the copy.
		foreach (Component c in source.components) copy.components.Add(c.Copy(copy));
		return copy;
	}

	/// <summary>
	/// Only a GameObject can be passed here: a component fails the cast, while Unity removes that
	/// component.
	/// </summary>
	public static void Destroy (Object obj, float t = 0) { Engine.doomed.Add(((GameObject)obj, Time.time + t)); }
}

public class GameObject : Object {
	public string tag = "Untagged";
	public Transform transform;
	internal List<Component> components = new List<Component>();
	internal bool destroyed;

	public GameObject (string name) : this(name, true) { }
	internal GameObject (string name, bool inScene) {
		this.name = name;
		transform = new Transform { gameObject = this };
		if (inScene) Engine.objects.Add(this);
	}

	public T AddComponent<T> () where T : Component, new() {
		T c = new T { gameObject = this };
		components.Add(c);
		return c;
	}

	public T GetComponent<T> () where T : Component {
		foreach (Component c in components) if (c is T) return (T)c;
		return null;
	}

	public void SendMessage (string methodName, object value = null) {
		// A message that no component handles is dropped silently here, whereas Unity's default
		// options log an error.
		foreach (Component c in components.ToArray()) Engine.Call(c, methodName, value);
	}

	public static GameObject Find (string name) { return Engine.objects.Find(g => g.name == name); }
	public static GameObject[] FindGameObjectsWithTag (string tag) { return Engine.objects.FindAll(g => g.tag == tag).ToArray(); }
}

public class Component : Object {
	public GameObject gameObject { get; internal set; }
	public Transform transform { get { return gameObject.transform; } }
	public string tag { get { return gameObject.tag; } }
	public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
	internal Component Copy (GameObject to) {
		Component c = (Component)MemberwiseClone();
		c.gameObject = to;
		return c;
	}
}

public class Transform : Component {
	public Vector3 position;
	public Vector3 localScale = new Vector3(1, 1, 1);
	public Quaternion rotation;
	public Transform parent;

	// Plain enough here: only an object with no parent moves by its local position.
	public Vector3 localPosition { get { return position; } set { position = value; } }

	public void Rotate (float x, float y, float z) {
		Vector3 e = rotation.eulerAngles;
		rotation.eulerAngles = new Vector3(Wrap(e.x + x), Wrap(e.y + y), Wrap(e.z + z));
	}
	static float Wrap (float angle) { return (angle % 360 + 360) % 360; }
}

public class Behaviour : Component {
	public bool enabled = true;
}

public class MonoBehaviour : Behaviour {
	public void InvokeRepeating (string methodName, float time, float repeatRate) {
		Engine.invokes.Add(new Engine.Repeat { owner = this, method = methodName, next = Time.time + time, rate = repeatRate });
	}
	public void CancelInvoke (string methodName) { Engine.invokes.RemoveAll(r => r.owner == this && r.method == methodName); }
	public void StartCoroutine (IEnumerator routine) { Engine.Resume(this, routine); }
}

public class Rigidbody2D : Component {
	public Vector2 velocity;
}

public class Collider2D : Component { }

public static class Engine {
	internal class Repeat { public MonoBehaviour owner; public string method; public float next, rate; }
	internal static List<GameObject> objects = new List<GameObject>();
	internal static List<Repeat> invokes = new List<Repeat>();
	internal static List<(MonoBehaviour owner, IEnumerator routine, float at)> routines = new List<(MonoBehaviour, IEnumerator, float)>();
	internal static List<(GameObject obj, float at)> doomed = new List<(GameObject, float)>();
	static HashSet<Component> started = new HashSet<Component>();

	// Builds the scene that Application.LoadLevel asks for; the host sets it.
	public static System.Action<int> loader;

	// A prefab: an asset that scripts instantiate, never found or updated in the scene.
	public static GameObject Asset (string name) { return new GameObject(name, false); }

	// One frame: Start once, Update, due invokes and coroutines, then due destroys.
	public static void Step (float dt) {
		Time.deltaTime = dt;
		Time.time += dt;
		List<MonoBehaviour> live = new List<MonoBehaviour>();
		foreach (GameObject g in objects) foreach (Component c in g.components) if (c is MonoBehaviour b && b.enabled) live.Add(b);
		foreach (MonoBehaviour b in live) if (started.Add(b)) Call(b, "Start", null);
		foreach (MonoBehaviour b in live) Call(b, "Update", null);
		foreach (Repeat r in invokes.ToArray()) if (r.next <= Time.time && invokes.Contains(r)) {
			r.next += r.rate;
			Call(r.owner, r.method, null);
		}
		foreach (var r in routines.ToArray()) if (r.at <= Time.time && routines.Remove(r)) Resume(r.owner, r.routine);
		foreach (var d in doomed.ToArray()) if (d.at <= Time.time && doomed.Remove(d)) Kill(d.obj);
	}

	internal static void Resume (MonoBehaviour owner, IEnumerator routine) {
		if (!routine.MoveNext()) return;
		WaitForSeconds wait = routine.Current as WaitForSeconds;
		routines.Add((owner, routine, Time.time + (wait == null ? 0 : wait.seconds)));
	}

	// As the engine does, an exception in a script is logged and the frame goes on.
	internal static void Call (Component c, string method, object arg) {
		MethodInfo m = c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		if (m == null) return;
		try { m.Invoke(c, m.GetParameters().Length == 0 ? null : new object[] { arg }); }
		catch (TargetInvocationException e) { System.Console.Error.WriteLine(e.InnerException); }
	}

	static void Kill (GameObject g) {
		g.destroyed = true;
		objects.Remove(g);
		invokes.RemoveAll(r => r.owner.gameObject == g);
		routines.RemoveAll(r => r.owner.gameObject == g);
	}

	internal static void Unload () {
		foreach (GameObject g in objects.ToArray()) Kill(g);
		doomed.Clear();
		started.Clear();
	}
}
}

namespace UnityEngine.UI {

public class Text : Behaviour {
	public string text = "";
}

public class Image : Behaviour { }

public class Selectable : Behaviour {
	public bool interactable = true;
}

/// <summary>
/// This Button has no onClick, unlike Unity's, so the host delivers each click itself through
/// Program.Press.
/// </summary>
public class Button : Selectable { }

public class InputField : Selectable {
	public Text textComponent;
}
}
