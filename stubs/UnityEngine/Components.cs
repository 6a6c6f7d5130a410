// Stand-in for the engine's built-in components (Unity's Animator, Animation, Light, Rigidbody,
// colliders, Camera, renderers and the like). Plain: each keeps the values the scripts set and
// read; Raycast tests boxes, nothing else of physics or rendering is done.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)] public class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Class)]
	public class RequireComponent : Attribute { public RequireComponent(Type type) { } }

	public struct AnimatorStateInfo
	{
		readonly string state;
		internal AnimatorStateInfo(string state) { this.state = state; }
		public bool IsName(string name) => state == name;
	}

	/// <summary>Keeps its parameters and the state that Play set; curves are values the host sets.</summary>
	public class Animator : Behaviour
	{
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		string state = "";

		internal override Component CopyFor(GameObject owner)
		{
			var copy = (Animator)base.CopyFor(owner);
			copy.parameters = new Dictionary<string, object>(parameters);
			return copy;
		}

		T Get<T>(string name) => parameters.TryGetValue(name, out var v) && v is T t ? t : default;
		public float GetFloat(string name) => Get<float>(name);
		public bool GetBool(string name) => Get<bool>(name);
		public int GetInteger(string name) => Get<int>(name);
		public void SetFloat(string name, float value) => parameters[name] = value;
		public void SetBool(string name, bool value) => parameters[name] = value;
		public void SetInteger(string name, int value) => parameters[name] = value;
		/// <summary>A trigger reads as a true bool until something sets it back.</summary>
		public void SetTrigger(string name) => parameters[name] = true;
		public void Play(string stateName, int layer) => state = stateName;
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(state);
	}

	/// <summary>The legacy animation player: remembers the clip last faded in.</summary>
	public class Animation : Behaviour
	{
		string playing;
		public void CrossFade(string animation) => playing = animation;
		public bool IsPlaying(string name) => playing == name;
	}

	public class Light : Behaviour
	{
		public float intensity { get; set; } = 1f;
	}

	public class ParticleSystem : Component
	{
		public Color startColor { get; set; }
	}

	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
		FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezeAll = 126
	}

	public class Rigidbody : Component
	{
		public RigidbodyConstraints constraints { get; set; }
		public bool isKinematic { get; set; }
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class BoxCollider : Collider
	{
		public Vector3 size { get; set; } = Vector3.one;
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public float distance { get; internal set; }
	}

	/// <summary>Handed in by the host with OnCollisionEnter.</summary>
	public class Collision
	{
		public GameObject gameObject { get; }
		public Vector3 relativeVelocity { get; }
		public Collision(GameObject gameObject, Vector3 relativeVelocity)
		{
			this.gameObject = gameObject;
			this.relativeVelocity = relativeVelocity;
		}
	}

	public static class Physics
	{
		/// <summary>The nearest active box collider on the ray: a box around its object's position,
		/// size times scale, that does not hold the origin.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
		{
			hitInfo = default;
			Vector3 d = direction.normalized;
			var boxes = EngineHost.objects.Where(o => o.activeInHierarchy)
				.SelectMany(o => o.components.OfType<BoxCollider>()).Where(c => c.enabled);
			foreach (var box in boxes)
			{
				Vector3 half = Vector3.Scale(box.size, box.transform.lossyScale) * 0.5f, c = box.transform.position;
				float near = float.NegativeInfinity, far = float.PositiveInfinity;
				float[] o = { origin.x - c.x, origin.y - c.y, origin.z - c.z }, dir = { d.x, d.y, d.z }, h = { Math.Abs(half.x), Math.Abs(half.y), Math.Abs(half.z) };
				for (int i = 0; i < 3; i++)
				{
					if (Math.Abs(dir[i]) < 1e-9f)
					{
						if (Math.Abs(o[i]) > h[i]) far = -1;
						continue;
					}
					float t1 = (-h[i] - o[i]) / dir[i], t2 = (h[i] - o[i]) / dir[i];
					near = Math.Max(near, Math.Min(t1, t2));
					far = Math.Min(far, Math.Max(t1, t2));
				}
				if (near > 0 && near <= far && (hitInfo.collider == null || near < hitInfo.distance))
					hitInfo = new RaycastHit { collider = box, distance = near };
			}
			return hitInfo.collider != null;
		}
	}

	/// <summary>A plain orthographic camera centred on its position.</summary>
	public class Camera : Behaviour
	{
		public float orthographicSize { get; set; } = 5f;
		float unitsPerPixel => 2 * orthographicSize / Screen.height;

		public Vector3 ScreenToWorldPoint(Vector3 position) => transform.position +
			new Vector3((position.x - Screen.width / 2f) * unitsPerPixel, (position.y - Screen.height / 2f) * unitsPerPixel, position.z);
	}

	public class Renderer : Component { }
	public class SpriteRenderer : Renderer { }
	public class Sprite : Object { }
	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}
	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}

	public enum ScaleMode { ScaleToFit }

	/// <summary>The renderer's stand-in: draws nothing.</summary>
	public static class GUI
	{
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend) { }
	}

	/// <summary>The renderer's stand-in: remembers the last clear it was asked for.</summary>
	public static class GL
	{
		public static (bool depth, bool color, Color background)? LastClear { get; set; }
		public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor) =>
			LastClear = (clearDepth, clearColor, backgroundColor);
	}

	public class RectTransform : Component
	{
		public Vector2 sizeDelta { get; set; }
	}
}
