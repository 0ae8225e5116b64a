// Stand-in for the Unity engine: the object model (Object, Component, Behaviour, MonoBehaviour,
// GameObject, Transform, ScriptableObject). SKELETON: signatures only, to be filled in.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		public string name { get; set; }
		public static implicit operator bool(Object o) { throw new NotImplementedException(); }
		public static bool operator ==(Object a, Object b) { throw new NotImplementedException(); }
		public static bool operator !=(Object a, Object b) { throw new NotImplementedException(); }
		public override bool Equals(object o) { return base.Equals(o); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public int GetInstanceID() { throw new NotImplementedException(); }
		public static T Instantiate<T>(T original) where T : Object { throw new NotImplementedException(); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { throw new NotImplementedException(); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { throw new NotImplementedException(); }
		public static Object Instantiate(Object original) { throw new NotImplementedException(); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { throw new NotImplementedException(); }
		public static void Destroy(Object o) { throw new NotImplementedException(); }
		public static void Destroy(Object o, float t) { throw new NotImplementedException(); }
		public static void DestroyImmediate(Object o) { throw new NotImplementedException(); }
		public static void DontDestroyOnLoad(Object o) { throw new NotImplementedException(); }
		public static T FindObjectOfType<T>() where T : Object { throw new NotImplementedException(); }
		public static T[] FindObjectsOfType<T>() where T : Object { throw new NotImplementedException(); }
		public static Object FindObjectOfType(Type t) { throw new NotImplementedException(); }
		public static Object[] FindObjectsOfType(Type t) { throw new NotImplementedException(); }
	}

	public class Component : Object
	{
		public GameObject gameObject { get { throw new NotImplementedException(); } }
		public Transform transform { get { throw new NotImplementedException(); } }
		public string tag { get { throw new NotImplementedException(); } set { } }
		public T GetComponent<T>() { throw new NotImplementedException(); }
		public Component GetComponent(Type t) { throw new NotImplementedException(); }
		public Component GetComponent(string type) { throw new NotImplementedException(); }
		public T GetComponentInChildren<T>() { throw new NotImplementedException(); }
		public T GetComponentInChildren<T>(bool includeInactive) { throw new NotImplementedException(); }
		public T[] GetComponents<T>() { throw new NotImplementedException(); }
		public T[] GetComponentsInChildren<T>() { throw new NotImplementedException(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { throw new NotImplementedException(); }
		public T GetComponentInParent<T>() { throw new NotImplementedException(); }
		public bool CompareTag(string tag) { throw new NotImplementedException(); }
		public void SendMessage(string method) { throw new NotImplementedException(); }
		public void SendMessage(string method, object value) { throw new NotImplementedException(); }
		public void SendMessage(string method, object value, SendMessageOptions options) { throw new NotImplementedException(); }
		public void SendMessage(string method, SendMessageOptions options) { throw new NotImplementedException(); }
		public void BroadcastMessage(string method) { throw new NotImplementedException(); }
		public void BroadcastMessage(string method, object value) { throw new NotImplementedException(); }
		public void SendMessageUpwards(string method) { throw new NotImplementedException(); }
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Behaviour : Component
	{
		public bool enabled { get { throw new NotImplementedException(); } set { } }
		public bool isActiveAndEnabled { get { throw new NotImplementedException(); } }
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) { throw new NotImplementedException(); }
		public Coroutine StartCoroutine(string methodName) { throw new NotImplementedException(); }
		public Coroutine StartCoroutine(string methodName, object value) { throw new NotImplementedException(); }
		public void StopCoroutine(IEnumerator routine) { throw new NotImplementedException(); }
		public void StopCoroutine(Coroutine routine) { throw new NotImplementedException(); }
		public void StopCoroutine(string methodName) { throw new NotImplementedException(); }
		public void StopAllCoroutines() { throw new NotImplementedException(); }
		public void Invoke(string methodName, float time) { throw new NotImplementedException(); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { throw new NotImplementedException(); }
		public void CancelInvoke() { throw new NotImplementedException(); }
		public void CancelInvoke(string methodName) { throw new NotImplementedException(); }
		public bool IsInvoking(string methodName) { throw new NotImplementedException(); }
		public static void print(object message) { throw new NotImplementedException(); }
	}

	public class YieldInstruction { }
	public sealed class Coroutine : YieldInstruction { }
	public class CustomYieldInstruction : IEnumerator
	{
		public virtual bool keepWaiting { get { return false; } }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public void Reset() { }
	}
	public sealed class WaitForSeconds : YieldInstruction { public WaitForSeconds(float seconds) { } }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject { throw new NotImplementedException(); }
	}

	public sealed class GameObject : Object
	{
		public GameObject() { }
		public GameObject(string name) { }
		public GameObject(string name, params Type[] components) { }
		public Transform transform { get { throw new NotImplementedException(); } }
		public GameObject gameObject { get { return this; } }
		public string tag { get { throw new NotImplementedException(); } set { } }
		public int layer { get { throw new NotImplementedException(); } set { } }
		public bool activeSelf { get { throw new NotImplementedException(); } }
		public bool activeInHierarchy { get { throw new NotImplementedException(); } }
		public bool active { get { throw new NotImplementedException(); } set { } }
		public void SetActive(bool value) { throw new NotImplementedException(); }
		public T AddComponent<T>() where T : Component { throw new NotImplementedException(); }
		public Component AddComponent(Type t) { throw new NotImplementedException(); }
		public T GetComponent<T>() { throw new NotImplementedException(); }
		public Component GetComponent(Type t) { throw new NotImplementedException(); }
		public T GetComponentInChildren<T>() { throw new NotImplementedException(); }
		public T GetComponentInChildren<T>(bool includeInactive) { throw new NotImplementedException(); }
		public T[] GetComponents<T>() { throw new NotImplementedException(); }
		public T[] GetComponentsInChildren<T>() { throw new NotImplementedException(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { throw new NotImplementedException(); }
		public T GetComponentInParent<T>() { throw new NotImplementedException(); }
		public bool CompareTag(string tag) { throw new NotImplementedException(); }
		public void SendMessage(string method) { throw new NotImplementedException(); }
		public void SendMessage(string method, object value) { throw new NotImplementedException(); }
		public void SendMessage(string method, object value, SendMessageOptions options) { throw new NotImplementedException(); }
		public void SendMessage(string method, SendMessageOptions options) { throw new NotImplementedException(); }
		public void BroadcastMessage(string method) { throw new NotImplementedException(); }
		public void BroadcastMessage(string method, object value) { throw new NotImplementedException(); }
		public static GameObject Find(string name) { throw new NotImplementedException(); }
		public static GameObject FindWithTag(string tag) { throw new NotImplementedException(); }
		public static GameObject FindGameObjectWithTag(string tag) { throw new NotImplementedException(); }
		public static GameObject[] FindGameObjectsWithTag(string tag) { throw new NotImplementedException(); }
	}

	public class Transform : Component, IEnumerable
	{
		public Vector3 position { get { throw new NotImplementedException(); } set { } }
		public Vector3 localPosition { get { throw new NotImplementedException(); } set { } }
		public Quaternion rotation { get { throw new NotImplementedException(); } set { } }
		public Quaternion localRotation { get { throw new NotImplementedException(); } set { } }
		public Vector3 eulerAngles { get { throw new NotImplementedException(); } set { } }
		public Vector3 localEulerAngles { get { throw new NotImplementedException(); } set { } }
		public Vector3 localScale { get { throw new NotImplementedException(); } set { } }
		public Vector3 lossyScale { get { throw new NotImplementedException(); } }
		public Vector3 forward { get { throw new NotImplementedException(); } }
		public Vector3 right { get { throw new NotImplementedException(); } }
		public Vector3 up { get { throw new NotImplementedException(); } }
		public Transform parent { get { throw new NotImplementedException(); } set { } }
		public Transform root { get { throw new NotImplementedException(); } }
		public int childCount { get { throw new NotImplementedException(); } }
		public void SetParent(Transform p) { throw new NotImplementedException(); }
		public void SetParent(Transform p, bool worldPositionStays) { throw new NotImplementedException(); }
		public Transform GetChild(int index) { throw new NotImplementedException(); }
		public Transform Find(string path) { throw new NotImplementedException(); }
		public Transform FindChild(string path) { throw new NotImplementedException(); }
		public void Translate(Vector3 translation) { throw new NotImplementedException(); }
		public void Translate(float x, float y, float z) { throw new NotImplementedException(); }
		public void Rotate(Vector3 eulers) { throw new NotImplementedException(); }
		public void Rotate(float x, float y, float z) { throw new NotImplementedException(); }
		public void LookAt(Transform target) { throw new NotImplementedException(); }
		public void LookAt(Vector3 worldPosition) { throw new NotImplementedException(); }
		public Vector3 TransformPoint(Vector3 p) { throw new NotImplementedException(); }
		public Vector3 InverseTransformPoint(Vector3 p) { throw new NotImplementedException(); }
		public int GetSiblingIndex() { throw new NotImplementedException(); }
		public void SetAsLastSibling() { throw new NotImplementedException(); }
		public void SetAsFirstSibling() { throw new NotImplementedException(); }
		public IEnumerator GetEnumerator() { throw new NotImplementedException(); }
	}

	/// <summary>The host side: what Unity's editor and player loop do. Used only by example/ and tests/.</summary>
	public static class Host
	{
		/// <summary>Build list of scenes, index 0 first.</summary>
		public static List<string> Scenes = new List<string>();
		/// <summary>Called with the scene name each time a scene is loaded, to build its objects.</summary>
		public static Action<string> SceneBuilder;
		public static void Frame() { throw new NotImplementedException(); }
		public static void Frames(int n) { throw new NotImplementedException(); }
		public static void Reset() { throw new NotImplementedException(); }
		public static void Prefab(string path, GameObject go) { throw new NotImplementedException(); }
		public static void MouseDown(Vector3 screenPos) { throw new NotImplementedException(); }
		public static void MouseUp(Vector3 screenPos) { throw new NotImplementedException(); }
		public static void MouseHold(Vector3 screenPos, bool held) { throw new NotImplementedException(); }
		public static void KeyDown(KeyCode key) { throw new NotImplementedException(); }
		public static void Touches(params Touch[] touches) { throw new NotImplementedException(); }
	}
}
