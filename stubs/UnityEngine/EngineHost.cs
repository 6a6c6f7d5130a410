// Stand-in for the engine's host part (what Unity's player does around the scripts): it holds the
// scene, runs frames with their messages, Invokes and coroutines, and takes the input a device
// would give. Plain: no physics and no rendering.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public static class EngineHost
	{
		class Pending
		{
			public MonoBehaviour owner;
			public string name;
			public float due;
			public IEnumerator routine;
		}

		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Pending> invokes = new List<Pending>();
		static readonly List<Pending> routines = new List<Pending>();
		static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();

		/// <summary>Runs one frame of the given length: Awake, Start, FixedUpdate, Update, due Invokes
		/// and coroutines, OnAnimatorMove, LateUpdate and OnGUI.</summary>
		public static void Frame(float seconds = 1f / 60)
		{
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			foreach (var b in Live().Where(b => !b.awoken))
			{
				b.awoken = true;
				Call(b, "Awake");
			}
			foreach (var b in Live().Where(b => b.enabled && !b.started))
			{
				b.started = true;
				Call(b, "Start");
			}
			Each("FixedUpdate");
			Each("Update");
			foreach (var p in invokes.Where(p => p.due <= Time.time).ToList())
			{
				invokes.Remove(p);
				if (p.owner)
					Call(p.owner, p.name);
			}
			foreach (var p in routines.Where(p => p.due <= Time.time).ToList())
				if (routines.Contains(p))
					Step(p);
			foreach (var b in Live().Where(b => b.enabled && b.started && b.GetComponent<Animator>() != null))
				Call(b, "OnAnimatorMove");
			Each("LateUpdate");
			Each("OnGUI");
			Input.EndFrame();
		}

		/// <summary>Runs frames of the given length until that much unscaled time has passed.</summary>
		public static void Run(float seconds, float frame = 1f / 60)
		{
			for (float t = 0; t < seconds - 1e-4f; t += frame)
				Frame(frame);
		}

		/// <summary>Empties the scene, as loading another one does.</summary>
		public static void Clear()
		{
			foreach (var o in objects.ToList())
				Object.Destroy(o);
			invokes.Clear();
			routines.Clear();
			Input.EndFrame();
		}

		public static void SetAxis(string name, float value) => Input.axes[name] = value;
		public static void ButtonDown(string name) => Input.buttonsDown.Add(name);
		public static void ButtonUp(string name) => Input.buttonsUp.Add(name);
		public static void KeyDown(KeyCode key) => Input.keysDown.Add(key);
		public static void Tilt(Vector3 acceleration) => Input.acceleration = acceleration;
		/// <summary>The touches of the next frame.</summary>
		public static void Touches(params Touch[] touches) => Input.touches = touches;

		static IEnumerable<MonoBehaviour> Live() =>
			objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

		static void Each(string message)
		{
			foreach (var b in Live().Where(b => b.enabled && b.started && b.gameObject.activeInHierarchy && b))
				Call(b, message);
		}

		internal static void Invoke(MonoBehaviour owner, string name, float delay) =>
			invokes.Add(new Pending { owner = owner, name = name, due = Time.time + delay });

		internal static void StartCoroutine(MonoBehaviour owner, string name)
		{
			var p = new Pending { owner = owner, name = name, routine = (IEnumerator)Call(owner, name) };
			routines.Add(p);
			Step(p);
		}

		internal static void StopCoroutine(MonoBehaviour owner, string name) =>
			routines.RemoveAll(p => p.owner == owner && p.name == name);

		/// <summary>Drops what a destroyed or deactivated object had pending.</summary>
		internal static void Forget()
		{
			invokes.RemoveAll(p => p.owner.destroyed);
			routines.RemoveAll(p => p.owner.destroyed || !p.owner.gameObject.activeInHierarchy);
		}

		static void Step(Pending p)
		{
			if (!p.routine.MoveNext())
				routines.Remove(p);
			else
				p.due = Time.time + (p.routine.Current is WaitForSeconds w ? w.seconds : 1e-6f);
		}

		/// <summary>Calls a method by name, private ones too, as the engine sends its messages.</summary>
		internal static object Call(MonoBehaviour target, string name, object value = null)
		{
			var type = target.GetType();
			if (!methods.TryGetValue((type, name), out var found))
			{
				var list = new List<MethodInfo>();
				for (var t = type; t != null; t = t.BaseType)
					list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(m => m.Name == name));
				methods[(type, name)] = found = list.ToArray();
			}
			var method = found.FirstOrDefault(m => m.GetParameters().Length == 1 && value != null) ?? found.FirstOrDefault(m => m.GetParameters().Length == 0);
			if (method == null)
				return null;
			try
			{
				return method.Invoke(target, method.GetParameters().Length == 1 ? new[] { value } : null);
			}
			catch (TargetInvocationException e)
			{
				// The engine logs a script's exception and goes on with the frame.
				Console.Error.WriteLine($"{type.Name}.{name}: {e.InnerException}");
				return null;
			}
		}
	}
}
