// Stand-in for the Unity engine: the object model (Object, Component, Behaviour, MonoBehaviour,
// GameObject, Transform, ScriptableObject, yield instructions). The player loop is in Loop.cs.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string _name = "";

		public string name { get { return GetName(); } set { SetName(value); } }
		internal virtual string GetName() { return _name; }
		internal virtual void SetName(string v) { _name = v; }

		internal static bool Dead(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static implicit operator bool(Object o) { return !Dead(o); }
		public static bool operator ==(Object a, Object b) {
			bool da = Dead(a), db = Dead(b);
			if (da || db) return da && db;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		/// <summary>
		/// Equals compares references only in this stub, so a destroyed object does not equal null
		/// through Equals, though it does through ==; in Unity, Equals treats a destroyed object as
		/// equal to null too.
		/// </summary>
		public override bool Equals(object o) { return base.Equals(o); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Instantiate(original, null, null, null); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Cloner.Instantiate(original, position, rotation, null); }
		public static void Destroy(Object o) { Loop.Destroy(o, 0f); }
		public static void DestroyImmediate(Object o) { Loop.DestroyNow(o); }
		public static void DontDestroyOnLoad(Object o) {
			GameObject go = o as GameObject ?? (o as Component)?.gameObject;
			if (go != null) go.keep = true;
		}
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static T[] FindObjectsOfType<T>() where T : Object {
			Object[] found = FindObjectsOfType(typeof(T));
			T[] r = new T[found.Length];
			for (int i = 0; i < r.Length; i++) r[i] = (T)found[i];
			return r;
		}
		public static Object FindObjectOfType(Type t) {
			foreach (Object o in Loop.FindAll(t)) return o;
			return null;
		}
		public static Object[] FindObjectsOfType(Type t) { return new List<Object>(Loop.FindAll(t)).ToArray(); }
	}

	public class Component : Object
	{
		internal GameObject go;
		internal bool awoken, enabledState, started;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go?.transform; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		internal override string GetName() { return go != null ? go.name : base.GetName(); }
		internal override void SetName(string v) { if (go != null) go.name = v; else base.SetName(v); }

		/// <summary>Called on the copy made by Instantiate after its fields were copied, before Awake.</summary>
		internal virtual void EngineCloned(Component original) { }
		/// <summary>Stand-in components other than MonoBehaviours get Awake, OnEnable, OnDisable and OnDestroy here.</summary>
		internal virtual void EngineMessage(string message) { }

		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive) { return go.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponents<T>() { return go.GetComponents<T>(); }
		public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(); }
		public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }
		public bool CompareTag(string tag) { return go.CompareTag(tag); }
		public void SendMessage(string method) { go.SendMessage(method); }
		public void SendMessage(string method, object value) { go.SendMessage(method, value); }
	}

	public enum Space { World, Self }

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Behaviour : Component
	{
		internal bool _enabled = true;
		public bool enabled {
			get { return _enabled; }
			set {
				if (_enabled == value) return;
				_enabled = value;
				if (value) Loop.Activate(this); else Loop.Deactivate(this);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) { return Coroutines.Start(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return Coroutines.Start(this, methodName, null, false); }
		public Coroutine StartCoroutine(string methodName, object value) { return Coroutines.Start(this, methodName, value, true); }
		public void StopCoroutine(string methodName) { Coroutines.Stop(this, c => c.method == methodName); }
		public void StopAllCoroutines() { Coroutines.Stop(this, c => true); }
		public void Invoke(string methodName, float time) { Invokes.Add(this, methodName, time, -1f); }
		public static void print(object message) { Debug.Log(message); }
	}

	public class YieldInstruction { }
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal string method;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;
		internal int waitFrame;
		internal double waitTime;
		internal bool done;
	}
	public class CustomYieldInstruction : IEnumerator
	{
		public virtual bool keepWaiting { get { return false; } }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public void Reset() { }
	}
	public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public class ScriptableObject : Object { }

	public sealed class GameObject : Object
	{
		internal static readonly List<GameObject> all = new List<GameObject>();
		internal readonly List<Component> components = new List<Component>();
		internal Transform _transform;
		internal bool _activeSelf = true, keep, prefab;
		string _tag = "Untagged";

		public GameObject(string name) {
			this.name = name;
			_transform = new Transform();
			_transform.go = this;
			components.Add(_transform);
			all.Add(this);
		}
		public GameObject(string name, params Type[] components) : this(name) {
			foreach (Type t in components) AddComponent(t);
		}

		public Transform transform { get { return _transform; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// Any string is accepted here; Unity throws when the tag is not defined in the tag
		/// manager.
		/// </summary>
		public string tag { get { return _tag; } set { _tag = value; } }
		/// <summary>
		/// Any int is stored here; Unity logs an error for a layer outside 0 to 31 and does not set
		/// it.
		/// </summary>
		public int layer { get; set; }
		public bool activeSelf { get { return _activeSelf; } }
		public bool activeInHierarchy {
			get {
				if (destroyed) return false;
				for (Transform t = _transform; ; t = t._parent) {
					if (!t.go._activeSelf) return false;
					if (t._parent == null) return !t.go.prefab;
				}
			}
		}
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
		public void SetActive(bool value) {
			// Calling this on a destroyed object returns silently here, and activeInHierarchy
			// gives false for one; Unity throws MissingReferenceException for both.
			if (_activeSelf == value || destroyed) return;
			bool was = activeInHierarchy;
			_activeSelf = value;
			if (was != activeInHierarchy) Loop.HierarchyActiveChanged(this, !was);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type t) {
			if (typeof(Transform).IsAssignableFrom(t)) {
				if (t.IsInstanceOfType(_transform)) return _transform;
				Transform nt = (Transform)Activator.CreateInstance(t, true);
				_transform.MoveTo(nt);
				return nt;
			}
			Component c = (Component)Activator.CreateInstance(t, true);
			c.go = this;
			components.Add(c);
			Loop.Activate(c);
			return c;
		}

		public T GetComponent<T>() {
			foreach (Component c in components) if (c is T r) return r;
			return default(T);
		}
		public Component GetComponent(Type t) {
			foreach (Component c in components) if (t.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive) {
			foreach (GameObject g in Walk(includeInactive)) {
				T r = g.GetComponent<T>();
				if (r != null) return r;
			}
			return default(T);
		}
		public T[] GetComponents<T>() {
			List<T> r = new List<T>();
			foreach (Component c in components) if (c is T x) r.Add(x);
			return r.ToArray();
		}
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) {
			List<T> r = new List<T>();
			foreach (GameObject g in Walk(includeInactive))
				foreach (Component c in g.components) if (c is T x) r.Add(x);
			return r.ToArray();
		}
		public T GetComponentInParent<T>() {
			for (Transform t = _transform; t != null; t = t._parent) {
				if (!t.go.activeInHierarchy) continue;
				T r = t.go.GetComponent<T>();
				if (r != null) return r;
			}
			return default(T);
		}

		/// <summary>This object and its descendants, depth first; inactive branches skipped unless asked.</summary>
		internal IEnumerable<GameObject> Walk(bool includeInactive) {
			if (!includeInactive && !activeInHierarchy) yield break;
			Stack<Transform> s = new Stack<Transform>();
			s.Push(_transform);
			while (s.Count > 0) {
				Transform t = s.Pop();
				if (!includeInactive && !t.go._activeSelf) continue;
				yield return t.go;
				for (int i = t.children.Count - 1; i >= 0; i--) s.Push(t.children[i]);
			}
		}

		public bool CompareTag(string tag) { return _tag == tag; }
		public void SendMessage(string method) { SendMessage(method, null, SendMessageOptions.RequireReceiver, false); }
		public void SendMessage(string method, object value) { SendMessage(method, value, SendMessageOptions.RequireReceiver, true); }
		public void SendMessage(string method, object value, SendMessageOptions options) { SendMessage(method, value, options, true); }
		public void SendMessage(string method, SendMessageOptions options) { SendMessage(method, null, options, false); }
		void SendMessage(string method, object value, SendMessageOptions options, bool hasValue) {
			if (!Messages.SendTo(this, method, value, hasValue, false) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + method + " has no receiver!");
		}

		public static GameObject Find(string name) {
			if (string.IsNullOrEmpty(name)) return null;
			bool rooted = name[0] == '/';
			string[] parts = name.TrimStart('/').Split('/', 2);
			foreach (GameObject g in all) {
				if (g.destroyed || g.name != parts[0] || !g.activeInHierarchy) continue;
				if (rooted && g._transform._parent != null) continue;
				Transform t = parts.Length == 1 ? g._transform : g._transform.Find(parts[1]);
				if (t != null) return t.go;
			}
			return null;
		}
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform _parent;
		internal readonly List<Transform> children = new List<Transform>();
		internal Vector3 lp;
		internal Quaternion lr = Quaternion.identity;
		internal Vector3 ls = Vector3.one;
		internal bool hasEuler;
		internal Vector3 euler;

		internal Transform() { }

		/// <summary>Hands this transform's place (values, parent, children) to t: used when a RectTransform is added.</summary>
		internal void MoveTo(Transform t) {
			t.go = go; t.lp = lp; t.lr = lr; t.ls = ls; t.hasEuler = hasEuler; t.euler = euler;
			t._parent = _parent;
			if (_parent != null) _parent.children[_parent.children.IndexOf(this)] = t;
			t.children.AddRange(children);
			foreach (Transform c in children) c._parent = t;
			children.Clear();
			go.components[go.components.IndexOf(this)] = t;
			go._transform = t;
			destroyed = true;
		}

		public Vector3 localPosition { get { return lp; } set { lp = value; } }
		public Quaternion localRotation { get { return lr; } set { lr = value; hasEuler = false; } }
		public Vector3 localScale { get { return ls; } set { ls = value; } }
		public Vector3 localEulerAngles {
			get { return hasEuler ? euler : lr.eulerAngles; }
			set { lr = Quaternion.Euler(value); euler = value; hasEuler = true; }
		}
		public Vector3 position {
			get { return _parent == null ? lp : _parent.TransformPoint(lp); }
			set { lp = _parent == null ? value : _parent.InverseTransformPoint(value); }
		}
		public Quaternion rotation {
			get { return _parent == null ? lr : _parent.rotation * lr; }
			set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
		}
		public Vector3 eulerAngles {
			get { return ParentUnrotated() ? localEulerAngles : rotation.eulerAngles; }
			set { if (ParentUnrotated()) localEulerAngles = value; else rotation = Quaternion.Euler(value); }
		}
		bool ParentUnrotated() { return _parent == null || _parent.rotation == Quaternion.identity; }
		public Vector3 lossyScale { get { return _parent == null ? ls : Vector3.Scale(_parent.lossyScale, ls); } }

		public Transform parent { get { return _parent; } set { SetParent(value, true); } }
		public Transform root { get { Transform t = this; while (t._parent != null) t = t._parent; return t; } }
		public int childCount { get { return children.Count; } }
		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform p, bool worldPositionStays) {
			if (p == _parent) return;
			for (Transform a = p; a != null; a = a._parent) if (a == this) return;
			Vector3 wp = position, ws = lossyScale;
			Quaternion wr = rotation;
			bool was = go.activeInHierarchy;
			if (_parent != null) _parent.children.Remove(this);
			_parent = p;
			if (p != null) p.children.Add(this);
			if (worldPositionStays) {
				position = wp;
				rotation = wr;
				Vector3 ps = p == null ? Vector3.one : p.lossyScale;
				ls = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
			}
			if (was != go.activeInHierarchy) Loop.HierarchyActiveChanged(go, !was);
		}
		static float Div(float a, float b) { return b == 0f ? 0f : a / b; }
		public Transform GetChild(int index) { return children[index]; }
		public Transform Find(string path) {
			Transform t = this;
			foreach (string part in path.Split('/')) {
				Transform next = null;
				foreach (Transform c in t.children) if (c.go.name == part) { next = c; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}
		public Transform FindChild(string path) { return Find(path); }
		public void Rotate(Vector3 eulers) { localRotation = lr * Quaternion.Euler(eulers); }
		public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }
		public void Rotate(Vector3 eulers, Space relativeTo) {
			if (relativeTo == Space.Self) Rotate(eulers);
			else rotation = Quaternion.Euler(eulers) * rotation;
		}
		public void Rotate(Vector3 axis, float angle) { localRotation = lr * Quaternion.AngleAxis(angle, axis); }
		public void LookAt(Transform target) { LookAt(target.position); }
		public void LookAt(Vector3 worldPosition) {
			Vector3 d = worldPosition - position;
			if (d.sqrMagnitude > 0f) rotation = Quaternion.LookRotation(d, Vector3.up);
		}
		public Vector3 TransformPoint(Vector3 p) {
			Vector3 v = lp + lr * Vector3.Scale(ls, p);
			return _parent == null ? v : _parent.TransformPoint(v);
		}
		public Vector3 InverseTransformPoint(Vector3 p) {
			if (_parent != null) p = _parent.InverseTransformPoint(p);
			Vector3 v = Quaternion.Inverse(lr) * (p - lp);
			return new Vector3(Div(v.x, ls.x), Div(v.y, ls.y), Div(v.z, ls.z));
		}
		public void SetSiblingIndex(int index) {
			// On a root object this does nothing here, while Unity reorders the root objects in
			// the scene.
			if (_parent == null) return;
			_parent.children.Remove(this);
			_parent.children.Insert(Math.Max(0, Math.Min(index, _parent.children.Count)), this);
		}
		public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }
		public IEnumerator GetEnumerator() { return new List<Transform>(children).GetEnumerator(); }
	}
}
