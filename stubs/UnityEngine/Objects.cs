// Stand-in for the engine's scene objects (Unity's Object, GameObject, Component, Transform and
// MonoBehaviour). Plain: a scene is the list of live objects that EngineHost runs frames on.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum Space { World, Self }

	public class Object
	{
		internal bool destroyed;
		public virtual string name { get; set; }

		/// <summary>False for null or destroyed objects, as `if (obj)` reads in the scripts.</summary>
		public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;

		/// <summary>Copies a GameObject and its children into the scene as "Name(Clone)".</summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			// The original must be a GameObject, and a component throws InvalidCastException here.
			// Unity clones that component's whole object and returns the copied component.
			var copy = Clone((GameObject)original, null);
			copy.name = original.name + "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}

		static GameObject Clone(GameObject source, Transform parent)
		{
			var copy = new GameObject(source.name) { tag = source.tag };
			copy.SetActive(source.activeSelf);
			// Components are copied field by field, so a reference to an object inside the
			// original still points there. Unity redirects such references to the matching parts
			// of the clone.
			foreach (var c in source.components.Where(c => !(c is Transform)))
				copy.Attach(c.CopyFor(copy));
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			if (parent != null)
				copy.transform.SetParent(parent, false);
			foreach (var child in source.transform.children.ToList())
				Clone(child.gameObject, copy.transform);
			return copy;
		}

		/// <summary>Takes a GameObject and its children out of the scene, or a component off its object.</summary>
		public static void Destroy(Object obj)
		{
			// Destruction takes effect at once here. Unity waits until the end of the current
			// frame.
			if (!obj)
				return;
			if (obj is GameObject go)
			{
				go.transform.SetParent(null, false);
				foreach (var t in go.transform.Subtree())
				{
					t.gameObject.destroyed = true;
					t.gameObject.components.ForEach(c => c.destroyed = true);
					EngineHost.objects.Remove(t.gameObject);
				}
			}
			else if (obj is Component c)
			{
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			}
			EngineHost.Forget();
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		public Transform transform { get; }
		public string tag { get; set; } = "Untagged";
		public bool activeSelf { get; private set; } = true;
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public GameObject gameObject => this;

		public GameObject(string name) : this(name, true) { }

		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			transform = Attach(new Transform());
			if (inScene)
				EngineHost.objects.Add(this);
		}

		internal T Attach<T>(T component) where T : Component
		{
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public void SetActive(bool value)
		{
			activeSelf = value;
			if (!value)
				EngineHost.Forget();
		}

		/// <summary>
		/// Awake waits for the next EngineHost.Frame. Unity calls Awake on an active object's new
		/// behaviour inside AddComponent.
		/// </summary>
		public T AddComponent<T>() where T : Component, new() => Attach(new T());

		/// <summary>The first component of type T; a subclass answers for its base.</summary>
		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		/// <summary>Calls the named method on every behaviour of this object, with value when it takes one.</summary>
		public void SendMessage(string methodName, object value = null)
		{
			// A method that no behaviour has is skipped silently here. Unity by default logs an
			// error that the message had no receiver.
			foreach (var b in components.OfType<MonoBehaviour>().ToList())
				EngineHost.Call(b, methodName, value);
		}

		/// <summary>
		/// Matches the whole name only, while Unity also accepts a slash-separated path.
		/// </summary>
		public static GameObject Find(string name) =>
			EngineHost.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

		public static GameObject FindGameObjectWithTag(string tag) =>
			EngineHost.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public T GetComponent<T>() => gameObject.GetComponent<T>();

		internal virtual Component CopyFor(GameObject owner)
		{
			var copy = (Component)MemberwiseClone();
			copy.gameObject = owner;
			return copy;
		}
	}

	public class Behaviour : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		internal override Component CopyFor(GameObject owner)
		{
			var copy = (MonoBehaviour)base.CopyFor(owner);
			copy.awoken = copy.started = false;
			return copy;
		}

		/// <summary>Calls the named method after that many seconds of scaled time.</summary>
		public void Invoke(string methodName, float time) => EngineHost.Invoke(this, methodName, time);
		/// <summary>Starts the named coroutine; it runs at once up to its first yield.</summary>
		public void StartCoroutine(string methodName) => EngineHost.StartCoroutine(this, methodName);
		public void StopCoroutine(string methodName) => EngineHost.StopCoroutine(this, methodName);
		public static void print(object message) => Debug.Log(message);
	}

	public class Transform : Component
	{
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;

		public Transform parent { get => parentTransform; set => SetParent(value, true); }
		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];

		/// <summary>Moves this transform under parent, keeping its world pose when asked.</summary>
		internal void SetParent(Transform parent, bool worldPositionStays)
		{
			Vector3 pos = position;
			Quaternion rot = rotation;
			parentTransform?.children.Remove(this);
			parentTransform = parent;
			parent?.children.Add(this);
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
			}
		}

		internal IEnumerable<Transform> Subtree() => new[] { this }.Concat(children.ToList().SelectMany(c => c.Subtree()));

		public Vector3 position
		{
			get => parent == null ? localPosition : parent.TransformPoint(localPosition);
			set => localPosition = parent == null ? value : parent.InverseTransformPoint(value);
		}
		public Quaternion rotation
		{
			get => parent == null ? localRotation : parent.rotation * localRotation;
			set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
		}
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
		public Vector3 forward => rotation * Vector3.forward;
		internal Vector3 lossyScale => parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale);

		internal Vector3 TransformPoint(Vector3 point)
		{
			Vector3 local = localPosition + localRotation * Vector3.Scale(localScale, point);
			return parent == null ? local : parent.TransformPoint(local);
		}
		internal Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 inParent = parent == null ? point : parent.InverseTransformPoint(point);
			Vector3 d = Quaternion.Inverse(localRotation) * (inParent - localPosition);
			return new Vector3(d.x / localScale.x, d.y / localScale.y, d.z / localScale.z);
		}
		public Vector3 TransformDirection(Vector3 direction) => rotation * direction;

		public void Translate(Vector3 translation, Space relativeTo = Space.Self) =>
			position += relativeTo == Space.Self ? TransformDirection(translation) : translation;
		public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers);
		public void Rotate(float xAngle, float yAngle, float zAngle) => Rotate(new Vector3(xAngle, yAngle, zAngle));
		public void Rotate(Vector3 axis, float angle) => localRotation = localRotation * Quaternion.AngleAxis(angle, axis);
		public void LookAt(Transform target)
		{
			Vector3 to = target.position - position;
			if (to.magnitude > 1e-6f)
				rotation = Quaternion.LookRotation(to);
		}
	}
}
