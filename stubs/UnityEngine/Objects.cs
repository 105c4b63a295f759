// Stand-in for Unity's engine (UnityEngine): the objects, components and assets that the game's scripts use.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using static System.MathF;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		public static implicit operator bool(Object o) => o is not null && !o.destroyed;

		internal Object Clone() => (Object)MemberwiseClone();

		// Copies a GameObject with its children and components into the scene; references into the
		// copied hierarchy are pointed at the copies.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			var map = new Dictionary<Object, Object>();
			// The cast makes any original other than a GameObject throw InvalidCastException, and
			// the copy keeps the original's name. Unity instead accepts any Object and adds
			// "(Clone)" to the name.
			var copy = ((GameObject)original).Copy(null, map);
			foreach (var c in map.Values.OfType<Component>())
				foreach (var f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (f.GetValue(c) is Object o && map.TryGetValue(o, out var to))
						f.SetValue(c, to);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}

		/// <summary>
		/// Only GameObjects in this list are removed at the end of the frame, so a destroyed
		/// component stays, unlike in Unity, which removes it.
		/// </summary>
		public static void Destroy(Object o) => Engine.doomed.Add(o);
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		internal List<Component> components = new List<Component>();
		public Transform transform;

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.scene.Add(this);
		}

		internal GameObject Copy(Transform parent, Dictionary<Object, Object> map)
		{
			var go = new GameObject(name) { tag = tag };
			map[this] = go;
			go.components.Clear();
			foreach (var c in components)
				go.components.Add((Component)(map[c] = c.Clone()));
			go.transform = (Transform)map[transform];
			go.transform.children = new List<Transform>();
			go.transform.parent = parent;
			foreach (var child in transform.children)
				child.gameObject.Copy(go.transform, map);
			return go;
		}

		public T AddComponent<T>() where T : Component, new()
		{
			var c = new T { gameObject = this };
			components.Add(c);
			return c;
		}

		public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

		public T GetComponentInChildren<T>() where T : Component =>
			GetComponent<T>() ?? transform.children.Select(c => c.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c is not null);

		public bool CompareTag(string t) => tag == t;

		public AudioSource audio => GetComponent<AudioSource>();

		public static GameObject FindGameObjectWithTag(string t) => Engine.scene.FirstOrDefault(g => g.tag == t);
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public AudioSource audio => gameObject.audio;
		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
		public T GetComponentInChildren<T>() where T : Component => gameObject.GetComponentInChildren<T>();
		public bool CompareTag(string t) => gameObject.CompareTag(t);
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
		internal bool started;
	}

	public class MonoBehaviour : Behaviour { }

	public class Transform : Component, IEnumerable
	{
		Vector3 pos;
		Transform up;
		internal List<Transform> children = new List<Transform>();
		public Quaternion rotation;

		// Children keep their place relative to the parent.
		public Vector3 position
		{
			get => pos;
			set { var d = value - pos; pos = value; foreach (var c in children) c.position += d; }
		}

		public Transform parent
		{
			get => up;
			set { up?.children.Remove(this); up = value; value?.children.Add(this); }
		}

		/// <summary>
		/// Here this is the object's own rotation, not one relative to its parent as in Unity.
		/// </summary>
		public Vector3 localEulerAngles { get => rotation.eulerAngles; set => rotation.eulerAngles = value; }

		public Vector3 forward => Rotate(new Vector3(0, 0, 1));

		// Turns a vector by the pitch (x) and then the yaw (y) of this rotation.
		Vector3 Rotate(Vector3 v)
		{
			float x = rotation.eulerAngles.x * PI / 180, y = rotation.eulerAngles.y * PI / 180;
			v = new Vector3(v.x, v.y * Cos(x) - v.z * Sin(x), v.y * Sin(x) + v.z * Cos(x));
			return new Vector3(v.x * Cos(y) + v.z * Sin(y), v.y, v.z * Cos(y) - v.x * Sin(y));
		}

		public void Translate(Vector3 v) => position += Rotate(v);

		public void LookAt(Vector3 target)
		{
			var d = target - pos;
			rotation.eulerAngles = new Vector3(-Atan2(d.y, Sqrt(d.x * d.x + d.z * d.z)) * 180 / PI, Atan2(d.x, d.z) * 180 / PI, 0);
		}

		public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
	}

	public class Texture : Object { public int width, height; }
	public class Sprite : Object { }
	public class Material : Object { }
	public class GUISkin : Object { }
	public class AudioClip : Object { }
	public class RuntimeAnimatorController : Object { }

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material;
	}

	public class MeshRenderer : Renderer { }

	public class SpriteRenderer : Renderer { public Sprite sprite; }

	public class Animator : Behaviour
	{
		public RuntimeAnimatorController runtimeAnimatorController;
		Dictionary<string, bool> bools;
		public void SetBool(string n, bool v) => (bools ??= new Dictionary<string, bool>())[n] = v;
		public bool GetBool(string n) => bools != null && bools.GetValueOrDefault(n);
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool mute, isPlaying;
		/// <summary>
		/// isPlaying stays true for good, unlike in Unity, where it turns false when the clip ends.
		/// </summary>
		public void Play() => isPlaying = true;
	}
}
