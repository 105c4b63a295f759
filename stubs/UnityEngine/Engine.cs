// Stand-in for Unity's engine (UnityEngine): the frame loop that the host calls, the GUI record, physics and navigation.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public static List<GameObject> scene = new List<GameObject>();
		public static Action<string> build;
		public static bool quit;
		internal static List<Object> doomed = new List<Object>();
		internal static string toLoad;
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		internal static IEnumerable<T> All<T>() => scene.ToList().SelectMany(g => g.components.OfType<T>());

		internal static void Send(Component c, string message, object arg = null)
		{
			var t = c.GetType();
			if (!methods.TryGetValue((t, message), out var m))
				methods[(t, message)] = m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			m?.Invoke(c, BindingFlags.DoNotWrapExceptions, null, arg == null ? null : new[] { arg }, null);
		}

		// A prefab is kept out of the scene: it is not run, found or touched by physics.
		public static GameObject Prefab(GameObject g)
		{
			scene.Remove(g);
			foreach (Transform c in g.transform) Prefab(c.gameObject);
			return g;
		}

		static void Kill(GameObject g)
		{
			foreach (Transform c in g.transform) Kill(c.gameObject);
			g.transform.parent = null;
			g.destroyed = true;
			g.components.ForEach(c => c.destroyed = true);
			scene.Remove(g);
		}

		// Every scene object goes and the host builds the named level.
		public static void Load(string level)
		{
			scene.ToList().ForEach(Kill);
			doomed.Clear();
			Physics.touching.Clear();
			GUI.shown.Clear();
			Application.loadedLevelName = level;
			build(level);
		}

		// One frame: Start, Update, navigation, FixedUpdate and physics (while time runs), OnGUI, then destroys and a level load.
		public static void Frame(float step, ICollection<KeyCode> keys, string click = null)
		{
			Input.last = Input.now;
			Input.now = new HashSet<KeyCode>(keys);
			Time.deltaTime = step * Time.timeScale;
			var live = All<MonoBehaviour>().Where(b => b.enabled).ToList();
			foreach (var b in live.Where(b => !b.started)) { b.started = true; Send(b, "Start"); }
			foreach (var b in live.Where(b => b.enabled)) Send(b, "Update");
			foreach (var a in All<NavMeshAgent>().Where(a => a.enabled)) a.Move();
			if (Time.timeScale > 0)
			{
				foreach (var b in live.Where(b => b.enabled)) Send(b, "FixedUpdate");
				Physics.Step();
			}
			GUI.shown.Clear();
			GUI.click = click;
			foreach (var b in live.Where(b => b.enabled)) Send(b, "OnGUI");
			GUI.click = null;
			doomed.OfType<GameObject>().ToList().ForEach(Kill);
			doomed.Clear();
			if (toLoad != null) { var level = toLoad; toLoad = null; Load(level); }
		}
	}

	// Keeps what each frame's OnGUI draws, for the host to print.
	public static class GUI
	{
		public static GUISkin skin;
		public static Matrix4x4 matrix;
		public static List<string> shown = new List<string>();
		internal static string click;

		public static void DrawTexture(Rect r, Texture t) => shown.Add("texture " + t.name);
		public static void DrawTexture(Rect r, Texture t, ScaleMode m) => DrawTexture(r, t);
		public static void Label(Rect r, string text) => shown.Add("label " + text);
		public static void Box(Rect r, string text) => shown.Add("box " + text);

		public static bool Button(Rect r, string text)
		{
			shown.Add("button " + text);
			return text == click;
		}
	}

	public class Collider : Component
	{
		public bool enabled = true, isTrigger;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center, size = new Vector3(1, 1, 1);
		internal Vector3 middle => transform.position + center;
	}

	public class Collision { public GameObject gameObject; }

	public struct RaycastHit { public Collider collider; }

	public static class Physics
	{
		internal static HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)>();

		static bool Overlap(BoxCollider a, BoxCollider b)
		{
			for (int k = 0; k < 3; k++)
				if (Math.Abs(a.middle[k] - b.middle[k]) >= (a.size[k] + b.size[k]) / 2) return false;
			return true;
		}

		static bool Trigger((BoxCollider a, BoxCollider b) p) => p.a.isTrigger || p.b.isTrigger;

		// Sends the message to the behaviours of each box's object, naming the other box.
		static void Both((BoxCollider a, BoxCollider b) p, string message)
		{
			void Tell(BoxCollider to, BoxCollider other)
			{
				foreach (var m in to.gameObject.components.OfType<MonoBehaviour>().ToList())
					Engine.Send(m, message, message == "OnCollisionEnter" ? new Collision { gameObject = other.gameObject } : other);
			}
			Tell(p.a, p.b);
			Tell(p.b, p.a);
		}

		// Sends enter, stay and exit messages for the enabled boxes that overlap.
		internal static void Step()
		{
			var boxes = Engine.All<BoxCollider>().Where(b => b.enabled).ToList();
			var live = boxes.ToHashSet();
			var now = new HashSet<(BoxCollider, BoxCollider)>();
			for (int i = 0; i < boxes.Count; i++)
				for (int j = i + 1; j < boxes.Count; j++)
					if (Overlap(boxes[i], boxes[j])) now.Add((boxes[i], boxes[j]));
			foreach (var p in now)
			{
				if (!touching.Contains(p)) Both(p, Trigger(p) ? "OnTriggerEnter" : "OnCollisionEnter");
				if (Trigger(p)) Both(p, "OnTriggerStay");
			}
			foreach (var p in touching)
				if (!now.Contains(p) && Trigger(p) && live.Contains(p.Item1) && live.Contains(p.Item2))
					Both(p, "OnTriggerExit");
			touching = now;
		}

		// The nearest enabled, non-trigger box along the ray, leaving out boxes that hold its start.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit)
		{
			hit = default;
			float best = float.MaxValue;
			foreach (var b in Engine.All<BoxCollider>().Where(b => b.enabled && !b.isTrigger))
			{
				float near = 0, far = float.MaxValue;
				for (int k = 0; k < 3; k++)
				{
					float lo = b.middle[k] - b.size[k] / 2 - origin[k], hi = lo + b.size[k];
					if (direction[k] == 0) { if (lo > 0 || hi < 0) far = -1; continue; }
					float t0 = lo / direction[k], t1 = hi / direction[k];
					near = Math.Max(near, Math.Min(t0, t1));
					far = Math.Min(far, Math.Max(t0, t1));
				}
				if (near > 0 && near <= far && near < best) { best = near; hit.collider = b; }
			}
			return hit.collider is not null;
		}
	}

	// Walks its object straight toward the destination at its speed, facing the way it goes.
	public class NavMeshAgent : Behaviour
	{
		public float speed;
		public Vector3 velocity;
		Vector3? destination;

		public bool SetDestination(Vector3 target) { destination = target; return true; }

		internal void Move()
		{
			velocity = Vector3.zero;
			if (destination is not Vector3 goal || Time.deltaTime == 0) return;
			var d = goal - transform.position;
			float distance = d.magnitude, step = speed * Time.deltaTime;
			if (distance == 0) return;
			transform.LookAt(goal);
			var move = distance <= step ? d : d * (step / distance);
			transform.position += move;
			velocity = move * (1 / Time.deltaTime);
		}
	}
}
