// The host's part for the tests: a fresh engine per test and the few objects a job's scripts look up.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Host
{
	protected Host()
	{
		EngineHost.Clear();
		PlayerPrefs.DeleteAll();
		Time.timeScale = 1;
		AudioListener.pause = false;
		AudioListener.volume = 1;
		Screen.SetResolution(800, 480, false);
		UnityEngine.Random.InitState(7);
		Application.LoadLevel("");
	}

	protected static GameObject Make(string name, GameObject parent = null, bool active = true, string tag = "Untagged")
	{
		var o = new GameObject(name) { tag = tag };
		o.transform.parent = parent?.transform;
		o.SetActive(active);
		return o;
	}

	/// <summary>Makes sure the path of child indices exists below root and gives its end.</summary>
	protected static GameObject Path(GameObject root, params int[] indices)
	{
		foreach (int i in indices)
		{
			while (root.transform.childCount <= i)
				Make(root.name + " " + root.transform.childCount, root, false);
			root = root.transform.GetChild(i).gameObject;
		}
		return root;
	}

	protected static GameObject Child(GameObject o, params int[] indices)
	{
		foreach (int i in indices)
			o = o.transform.GetChild(i).gameObject;
		return o;
	}

	/// <summary>The "Canvas" of a level, with inactive children 0 to 16.</summary>
	protected static GameObject Canvas()
	{
		var canvas = Make("Canvas");
		Path(canvas, 16).AddComponent<UnityEngine.UI.Image>();
		return canvas;
	}

	protected static GameObject Trigger(string name, string tag = "Untagged") => Make(name, null, true, tag);

	/// <summary>Hands in a physics message about other, as the engine does.</summary>
	protected static void Touch(Component target, string message, GameObject other) =>
		target.gameObject.SendMessage(message, other.GetComponent<BoxCollider>() ?? other.AddComponent<BoxCollider>());

	protected static void Hit(Component target, GameObject other, float speed = 20) =>
		target.gameObject.SendMessage("OnCollisionEnter", new Collision(other, new Vector3(0, 0, speed)));

	/// <summary>Sets a serialized field, as a scene does.</summary>
	protected static void Set(object target, string field, object value) =>
		target.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).SetValue(target, value);

	protected static string Console(Action action)
	{
		var before = System.Console.Out;
		var text = new StringWriter();
		System.Console.SetOut(text);
		try { action(); } finally { System.Console.SetOut(before); }
		return text.ToString();
	}

	protected static void Frame(int count = 1)
	{
		for (int i = 0; i < count; i++)
			EngineHost.Frame();
	}

	protected static void Seconds(float seconds) => EngineHost.Run(seconds);
	protected static void Near(Vector3 expected, Vector3 actual) =>
		Assert.True((expected - actual).magnitude < 0.01f, $"expected {expected}, got {actual}");

	protected static bool On(GameObject o) => o.activeSelf;
}
