// Stand-in for the engine's object model (UnityEngine.Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform) and the attributes the scripts use. No engine is on these machines:
// objects live in a plain list, messages go through reflection, and Host runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal static List<Object> live = new List<Object>();
		internal static List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
		string objectName = string.Empty;
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object ? this == (Object)o : (o == null && IsNull(this)); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static void Destroy(Object o) { Destroy(o, 0f); }
		public static void Destroy(Object o, float t)
		{
			if (!IsNull(o)) pendingDestroy.Add(new KeyValuePair<Object, float>(o, Time.time + t));
		}
		public static void DestroyImmediate(Object o)
		{
			if (IsNull(o)) return;
			if (o is GameObject) ((GameObject)o).DestroyTree();
			else if (o is Component) ((Component)o).DestroyComponent();
			else o.destroyed = true;
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = live.Where(o => !o.destroyed && type.IsInstanceOfType(o) && o.IsLiveInScene()).ToList();
			Array result = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) result.SetValue(found[i], i);
			return (Object[])result;
		}
		public static Object FindObjectOfType(Type type)
		{
			Object[] all = FindObjectsOfType(type);
			return all.Length > 0 ? all[0] : null;
		}
		internal virtual bool IsLiveInScene() { return true; }

		/// Deep-copies a GameObject tree; references inside the tree point at the copies.
		public static Object Instantiate(Object original)
		{
			GameObject source = original as GameObject;
			// Anything that is not a GameObject comes back as the same instance, not a copy. Unity
			// instead clones it: a component's whole GameObject is copied and the copy's component
			// is returned, and a material becomes a new material.
			if (source == null) return original;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = source.CloneTree(null, map);
			copy.name = source.name + "(Clone)";
			foreach (Object clone in map.Values)
			{
				for (Type t = clone.GetType(); t != null && t != typeof(Component); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						Object value = f.GetValue(clone) as Object;
						if (!ReferenceEquals(value, null) && map.ContainsKey(value)) f.SetValue(clone, map[value]);
					}
			}
			copy.Activate();
			return copy;
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		Transform ownTransform;
		bool active = true;
		public int layer;
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			live.Add(this);
			ownTransform = new Transform();
			Attach(ownTransform);
		}

		public Transform transform { get { return ownTransform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && !destroyed && (ownTransform.parent == null || ownTransform.parent.gameObject.activeInHierarchy); } }
		internal override bool IsLiveInScene() { return activeInHierarchy; }

		public void SetActive(bool state)
		{
			if (active == state) return;
			bool before = activeInHierarchy;
			active = state;
			if (before != activeInHierarchy) ChangedActivity(activeInHierarchy);
		}
		void ChangedActivity(bool on)
		{
			foreach (Component c in components.ToArray())
			{
				Behaviour b = c as Behaviour;
				if (on) { Host.Awaken(c); if (b != null && b.enabled) Host.Call(c, "OnEnable"); }
				else if (b != null && b.enabled) Host.Call(c, "OnDisable");
			}
			foreach (Transform child in ownTransform.children.ToArray())
				if (child.gameObject.activeSelf) child.gameObject.ChangedActivity(on);
		}
		internal void Activate() { if (activeInHierarchy) ChangedActivity(true); }
		bool asset;
		internal void MakeAsset()
		{
			asset = true;
			foreach (Transform t in transform.GetComponentsInTree()) { live.Remove(t.gameObject); foreach (Component c in t.gameObject.components) live.Remove(c); }
		}

		void Attach(Component c)
		{
			c.owner = this;
			components.Add(c);
			live.Add(c);
		}

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type needed in new[] { req.m_Type0, req.m_Type1 })
					if (needed != null && GetComponent(needed) == null) AddComponent(needed);
			Component c = (Component)Activator.CreateInstance(type);
			Attach(c);
			if (activeInHierarchy)
			{
				Host.Awaken(c);
				if (!(c is Behaviour) || ((Behaviour)c).enabled) Host.Call(c, "OnEnable");
			}
			return c;
		}
		public Component AddComponent(string className) { return AddComponent(Host.FindType(className)); }
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public Component GetComponent(string className)
		{
			foreach (Component c in components)
				if (!c.destroyed)
					for (Type t = c.GetType(); t != null; t = t.BaseType) if (t.Name == className) return c;
			return null;
		}
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponentInChildren(Type type)
		{
			if (!activeInHierarchy) return null;
			Component c = GetComponent(type);
			if (c != null) return c;
			foreach (Transform child in ownTransform.children)
			{
				c = child.gameObject.GetComponentInChildren(type);
				if (c != null) return c;
			}
			return null;
		}
		public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T)); }

		public Camera camera { get { return GetComponent<Camera>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }

		/// By name, or by "/root/child" path.
		public static GameObject Find(string name)
		{
			if (name.StartsWith("/"))
			{
				string[] parts = name.Substring(1).Split('/');
				GameObject root = live.OfType<GameObject>().FirstOrDefault(g => !g.destroyed && g.activeInHierarchy && g.transform.parent == null && g.name == parts[0]);
				if (root == null) return null;
				Transform t = root.transform.Find(string.Join("/", parts.Skip(1)));
				return t != null && t.gameObject.activeInHierarchy ? t.gameObject : null;
			}
			if (name.Contains("/"))
				return live.OfType<GameObject>().Where(g => !g.destroyed && g.transform.parent == null).Select(g => g.transform.Find(name)).Where(t => t != null && t.gameObject.activeInHierarchy).Select(t => t.gameObject).FirstOrDefault();
			return live.OfType<GameObject>().FirstOrDefault(g => !g.destroyed && g.activeInHierarchy && g.name == name);
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component c in components.ToArray())
				if (!c.destroyed && c is MonoBehaviour) received |= Host.Send(c, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void BroadcastMessage(string methodName, object value, SendMessageOptions options)
		{
			// The options argument is only passed down to the children, and each object sends with
			// DontRequireReceiver. So no error is logged when nothing receives the message, unlike
			// Unity with RequireReceiver.
			if (!activeInHierarchy) return;
			SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
			foreach (Transform child in ownTransform.children.ToArray()) child.gameObject.BroadcastMessage(methodName, value, options);
		}
		public void BroadcastMessage(string methodName, object value) { BroadcastMessage(methodName, value, SendMessageOptions.RequireReceiver); }

		internal void DestroyTree()
		{
			if (destroyed) return;
			foreach (Transform child in ownTransform.children.ToArray()) child.gameObject.DestroyTree();
			bool wasActive = activeInHierarchy;
			foreach (Component c in components.ToArray())
			{
				if (wasActive && c is Behaviour && ((Behaviour)c).enabled) Host.Call(c, "OnDisable");
				Host.Call(c, "OnDestroy");
				c.destroyed = true;
				live.Remove(c);
			}
			if (ownTransform.parent != null) ownTransform.parent.children.Remove(ownTransform);
			destroyed = true;
			live.Remove(this);
		}

		internal GameObject CloneTree(Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(name);
			copy.layer = layer;
			copy.active = active || asset;
			copy.tag = tag;
			map[this] = copy;
			map[ownTransform] = copy.ownTransform;
			copy.ownTransform.localPosition = ownTransform.localPosition;
			copy.ownTransform.localRotation = ownTransform.localRotation;
			if (parent != null) { copy.ownTransform.parentTransform = parent; parent.children.Add(copy.ownTransform); }
			foreach (Component c in components)
			{
				if (c is Transform || c.destroyed) continue;
				Component clone = (Component)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(c, null);
				clone.owner = null;
				clone.Reset();
				copy.components.Add(clone);
				clone.owner = copy;
				live.Add(clone);
				map[c] = clone;
			}
			foreach (Transform child in ownTransform.children) child.gameObject.CloneTree(copy.ownTransform, map);
			return copy;
		}
	}

	public class Component : Object
	{
		internal GameObject owner;
		internal bool awoken;
		internal bool started;

		internal void Reset() { awoken = false; started = false; destroyed = false; }
		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }
		public override string name { get { return owner != null ? owner.name : base.name; } set { if (owner != null) owner.name = value; else base.name = value; } }
		public string tag { get { return owner.tag; } set { owner.tag = value; } }
		internal override bool IsLiveInScene() { return owner != null && owner.activeInHierarchy; }

		public Component GetComponent(Type type) { return owner.GetComponent(type); }
		public Component GetComponent(string className) { return owner.GetComponent(className); }
		public T GetComponent<T>() { return owner.GetComponent<T>(); }
		public Component GetComponentInChildren(Type type) { return owner.GetComponentInChildren(type); }
		public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { owner.SendMessage(methodName, value, options); }
		public void SendMessage(string methodName, object value) { owner.SendMessage(methodName, value); }
		public void BroadcastMessage(string methodName, object value, SendMessageOptions options) { owner.BroadcastMessage(methodName, value, options); }

		public Camera camera { get { return owner.camera; } }
		public Renderer renderer { get { return owner.renderer; } }
		public ParticleEmitter particleEmitter { get { return owner.particleEmitter; } }

		internal void DestroyComponent()
		{
			if (destroyed) return;
			if (this is Transform) { owner.DestroyTree(); return; }
			if (owner.activeInHierarchy && this is Behaviour && ((Behaviour)this).enabled) Host.Call(this, "OnDisable");
			Host.Call(this, "OnDestroy");
			destroyed = true;
			owner.components.Remove(this);
			live.Remove(this);
		}
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;
		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled == value) return;
				isEnabled = value;
				if (owner != null && owner.activeInHierarchy) Host.Call(this, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartCoroutine(this, routine); }
		public Coroutine StartCoroutine_Auto(IEnumerator routine) { return Host.StartCoroutine(this, routine); }
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;

		/// Setting the parent keeps the world position and rotation, as the engine does.
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 p = position;
				Quaternion r = rotation;
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null) value.children.Add(this);
				position = p;
				rotation = r;
			}
		}
		public Vector3 position
		{
			// This Transform keeps no scale, so a world position is the parent's position plus the
			// parent's rotation times the local position. In Unity a parent's scale also stretches
			// the child's offset.
			get { return parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition; }
			set { localPosition = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position); }
		}
		public Quaternion rotation
		{
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
		internal IEnumerable<Transform> GetComponentsInTree() { return new[] { this }.Concat(children.SelectMany(c => c.GetComponentsInTree())); }
		public void LookAt(Vector3 target) { rotation = Quaternion.LookRotation(target - position); }

		/// A child by name, or by "a/b" path.
		public Transform Find(string path)
		{
			Transform current = this;
			foreach (string part in path.Split('/'))
			{
				if (part.Length == 0) continue;
				current = current.children.FirstOrDefault(c => c.name == part);
				if (current == null) return null;
			}
			return current;
		}
	}

	public sealed class Coroutine
	{
		internal IEnumerator routine;
		internal MonoBehaviour owner;
		internal object waitFor;
		internal int yieldFrame;
		internal bool done;
		internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; this.routine = routine; }
	}
	public sealed class WaitForEndOfFrame { }
	public sealed class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;
		public Type m_Type1;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
	}
	public sealed class ExecuteInEditMode : Attribute { }
	public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
	public sealed class HideInInspector : Attribute { }
	/// <summary>
	/// min and max are dropped here, unlike Unity's RangeAttribute, which keeps them in public
	/// fields. SpaceAttribute's height and AddComponentMenu's menu name are dropped the same way.
	/// </summary>
	public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
	public sealed class SpaceAttribute : Attribute { public SpaceAttribute(float height) { } }
}
