// Stand-in for the Unity engine: objects, game objects, components, transforms and behaviours.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		string objectName = "";
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object other) { return ReferenceEquals(this, other); }
		public override int GetHashCode() { return base.GetHashCode(); }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { if (obj != null) Host.destroys.Add(new KeyValuePair<double, Object>(Time.time + t, obj)); }
		public static void DestroyObject(Object obj) { Destroy(obj); }

		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject g = obj as GameObject ?? ((Component)obj).gameObject;
			g.root.kept = true;
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			// Only GameObjects can be copied, because of this cast, and the copy is always active,
			// whereas Unity clones components too and keeps the original's active state.
			GameObject copy = Copy((GameObject)original, null);
			copy.name = original.name + "(Clone)";
			copy.active = true;
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			Host.Wake(copy);
			return copy;
		}

		static GameObject Copy(GameObject original, Transform parent)
		{
			GameObject copy = new GameObject(original.name) { tag = original.tag, active = original.active };
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.localScale = original.transform.localScale;
			copy.transform.rotation = original.transform.rotation;
			copy.transform.Attach(parent);
			foreach (Component c in original.components)
			{
				if (c is Transform) continue;
				// Components are shallow copies, so fields that point to objects inside the
				// original tree still point to those originals; Unity redirects such references to
				// the copies.
				Component clone = (Component)c.MemberwiseClone();
				clone.gameObject = copy;
				if (clone is MonoBehaviour) ((MonoBehaviour)clone).awoken = ((MonoBehaviour)clone).started = false;
				copy.components.Add(clone);
			}
			foreach (Transform child in original.transform.children) Copy(child.gameObject, copy.transform);
			return copy;
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool active = true, kept, prefab;
		internal int id;
		public string tag = "Untagged";
		public Transform transform;

		public GameObject(string name)
		{
			this.name = name;
			id = ++Host.created;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			Host.objects.Add(this);
			Host.version++;
		}

		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		internal bool activeInHierarchy { get { return active && ((object)transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		internal GameObject root { get { return (object)transform.parent == null ? this : transform.parent.gameObject.root; } }
		internal bool live { get { return !destroyed && !root.prefab && activeInHierarchy; } }

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T { gameObject = this };
			components.Add(c);
			Host.Wake(this);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components) if (c is T && !c.destroyed) return (T)(object)c;
			return default(T);
		}

		public void SetActive(bool value)
		{
			active = value;
			Host.Wake(this);
		}

		public static GameObject Find(string name)
		{
			foreach (GameObject g in Host.Objects()) if (g.name == name) return g;
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Host.Objects().FindAll(g => g.tag == tag).ToArray();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
	}

	public class Transform : Component, IEnumerable
	{
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		Vector3 local, scale = new Vector3(1, 1, 1);
		public Quaternion rotation;

		public Vector3 localPosition
		{
			get { return local; }
			set { local = value; Host.moves++; }
		}

		public Vector3 localScale
		{
			get { return scale; }
			set { scale = value; Host.moves++; }
		}

		internal Vector3 lossyScale
		{
			get { return (object)parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
		}

		/// <summary>
		/// Rotation is ignored: a world position is the parent's position plus the local position
		/// scaled by the parent's lossy scale. Unity also applies the parent's rotation.
		/// </summary>
		public Vector3 position
		{
			get { return (object)parentTransform == null ? localPosition : parentTransform.position + Vector3.Scale(parentTransform.lossyScale, localPosition); }
			set
			{
				if ((object)parentTransform == null) { localPosition = value; return; }
				Vector3 scale = parentTransform.lossyScale, offset = value - parentTransform.position;
				localPosition = new Vector3(offset.x / scale.x, offset.y / scale.y, offset.z / scale.z);
			}
		}

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 world = position;
				Attach(value);
				position = world;
			}
		}

		internal void Attach(Transform newParent)
		{
			Host.version++;
			if ((object)parentTransform != null) parentTransform.children.Remove(this);
			parentTransform = newParent;
			if ((object)newParent != null) newParent.children.Add(this);
		}

		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
	}

	public class MonoBehaviour : Component
	{
		internal bool awoken, started;

		public void StartCoroutine(IEnumerator routine)
		{
			if (routine.MoveNext()) Host.routines.Add(new Host.Routine { owner = this, body = routine, frame = Host.frame });
		}

		public void Invoke(string methodName, float time)
		{
			Host.invokes.Add(new Host.Routine { owner = this, method = methodName, due = Time.time + time });
		}

		public static void print(object message) { Debug.Log(message); }
	}
}
