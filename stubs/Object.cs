// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component, Behaviour,
// MonoBehaviour, coroutines and yield instructions). Written from the project's callers; Engine.cs runs them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		string objectName;
		[NonSerialized] internal bool destroyed;
		public virtual string name { get => objectName; set => objectName = value; }

		// A destroyed object equals null and is false.
		public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
		public static bool operator ==(Object a, Object b)
		{
			bool an = !a, bn = !b;
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => ReferenceEquals(this, o);
		public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
		public override string ToString() => name;

		public static T Instantiate<T>(T original) where T : Object => Engine.Copy(original, null, null);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Engine.Copy(original, position, rotation);
		public static void Destroy(Object obj, float t = 0) => Engine.Destroy(obj, t);
		public static T[] FindObjectsOfType<T>() => Engine.Behaviours<T>().ToArray();
		/// <summary>
		/// Marks the root of the target's hierarchy as kept even when the target is a child,
		/// whereas Unity honours this only for root objects and warns otherwise.
		/// </summary>
		public static void DontDestroyOnLoad(Object target) => ((target as GameObject) ?? (target as Component).gameObject).transform.root.gameObject.kept = true;
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		[NonSerialized] internal bool template, kept;
		bool active = true;
		public string tag = "Untagged";
		public int layer;
		public Transform transform { get; internal set; }

		public GameObject(string name = "GameObject", params Type[] types)
		{
			this.name = name;
			var t = types.FirstOrDefault(x => typeof(Transform).IsAssignableFrom(x)) ?? typeof(Transform);
			transform = (Transform)AddComponent(t);
			foreach (var x in types.Where(x => x != t))
				AddComponent(x);
			Engine.Register(this);
		}

		public bool activeSelf => active;
		public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			active = value;
			if (value) Engine.Wake(this);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			if (transform != null) Engine.Wake(this);
			return c;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public Component GetComponent(string type) => components.FirstOrDefault(c => c.GetType().Name == type);
		public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

		// Self first, then active children depth first.
		public T[] GetComponentsInChildren<T>()
		{
			var found = new List<T>();
			void Walk(Transform t)
			{
				found.AddRange(t.gameObject.components.OfType<T>());
				foreach (var c in t.children)
					if (c.gameObject.activeSelf) Walk(c);
			}
			Walk(transform);
			return found.ToArray();
		}

		public bool CompareTag(string t) => tag == t;
		public static GameObject Find(string name) => Engine.Live().FirstOrDefault(g => g.activeInHierarchy && g.name == name);
		public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
		public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.Live().Where(g => g.activeInHierarchy && g.tag == tag).ToArray();
	}

	public class Component : Object
	{
		[NonSerialized] GameObject owner;
		public GameObject gameObject { get => owner; internal set => owner = value; }
		public Transform transform => owner.transform;
		public override string name { get => owner.name; set => owner.name = value; }
		public string tag { get => owner.tag; set => owner.tag = value; }
		public T GetComponent<T>() => owner.GetComponent<T>();
		public Component GetComponent(string type) => owner.GetComponent(type);
		public T GetComponentInChildren<T>() => owner.GetComponentInChildren<T>();
		public T[] GetComponentsInChildren<T>() => owner.GetComponentsInChildren<T>();
		public bool CompareTag(string t) => owner.tag == t;
	}

	public class Behaviour : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken, started;

		public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine, null);

		// By name, so that StopCoroutine(name) can stop it.
		public Coroutine StartCoroutine(string methodName, object value = null)
		{
			var m = Engine.Method(GetType(), methodName);
			return Engine.StartCoroutine(this, (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value }), methodName);
		}

		public void StopCoroutine(string methodName) => Engine.StopCoroutines(this, methodName);
		public void StopAllCoroutines() => Engine.StopCoroutines(this, null);
		public void Invoke(string methodName, float time) => Engine.Invoke(this, methodName, time);
		public void CancelInvoke(string methodName) => Engine.CancelInvoke(this, methodName);
		/// <summary>
		/// Writes to standard error here, while in Unity print goes through Debug.Log to the
		/// engine's log.
		/// </summary>
		public static void print(object message) => Console.Error.WriteLine(message);
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string name;
		internal bool stopped, endOfFrame;
		internal int frame;
		internal float resumeTime;
	}

	public class YieldInstruction { }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
}
