// Stands in for the Unity engine, which can't be had here. It holds only the members that the game's scripts and
// its start (example/) call: objects and components, box colliders, a plain physics step and the frame loop.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static Vector2 left => new Vector2(-1, 0);
		public static Vector2 right => new Vector2(1, 0);
		public static Vector2 up => new Vector2(0, 1);
		public static Vector2 down => new Vector2(0, -1);
		public static Vector2 zero => new Vector2(0, 0);
		public float magnitude => MathF.Sqrt(x * x + y * y);

		public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
		public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);

		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y);
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y)
		{
			this.x = x;
			this.y = y;
			z = 0;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y) { z = a.z + b.z };
	}

	public enum KeyCode
	{
		A, D, S, W, R, Escape, LeftArrow, RightArrow, UpArrow, DownArrow, Mouse0
	}

	public static class Input
	{
		// The keys held on this frame and on the last one
		private static HashSet<KeyCode> held = new HashSet<KeyCode>(), heldBefore = new HashSet<KeyCode>();

		// Screen pixels, from the bottom left; the host places the mouse
		public static Vector3 mousePosition;

		// The host holds these keys, and only these, from the next frame on
		public static void Hold(IEnumerable<KeyCode> keys)
		{
			held = new HashSet<KeyCode>(keys);
		}

		public static bool GetKey(KeyCode key) => held.Contains(key);

		// True only on the frame the key goes down
		public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !heldBefore.Contains(key);

		internal static void EndFrame()
		{
			heldBefore = new HashSet<KeyCode>(held);
		}
	}

	public static class Time
	{
		public static float fixedDeltaTime = 0.02f;
	}

	public static class Application
	{
		// The host listens here to stop when the game quits
		public static event Action quitting;

		/// <summary>
		/// This only raises the event here, where Unity's Quit closes the player and is ignored in
		/// the editor.
		/// </summary>
		public static void Quit()
		{
			quitting?.Invoke();
		}
	}

	public class GameObject
	{
		// The objects of the loaded scene
		internal static List<GameObject> scene = new List<GameObject>();

		internal List<Component> components = new List<Component>();
		public string tag = "Untagged";
		public Transform transform;

		public GameObject()
		{
			transform = AddComponent<Transform>();
			scene.Add(this);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		public static GameObject FindGameObjectWithTag(string tag) => scene.FirstOrDefault(o => o.tag == tag);

		public static GameObject[] FindGameObjectsWithTag(string tag) => scene.Where(o => o.tag == tag).ToArray();

		// Every component of a type in the scene, as it stands now
		internal static List<T> All<T>() => scene.SelectMany(o => o.components.OfType<T>()).ToList();
	}

	public class Component
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;

		public T GetComponent<T>() => gameObject.GetComponent<T>();

		public bool CompareTag(string tag) => gameObject.tag == tag;
	}

	public class Transform : Component
	{
		public Vector3 position;
	}

	public class MonoBehaviour : Component
	{
		internal bool started;

		// Calls a message by name on the script's own methods, private ones too, as Unity does
		internal void Send(string message, params object[] args)
		{
			GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);
		}
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float drag;

		// The force added since the last physics step
		internal Vector2 force;

		// Where MovePosition places the body on the next physics step
		internal Vector2? target;

		public void MovePosition(Vector2 position)
		{
			target = position;
		}

		// Unity's default force mode, on a body of mass 1: on the next physics step velocity grows by force x step
		public void AddForce(Vector2 force)
		{
			this.force += force;
		}
	}

	/// <summary>
	/// Unity's Collider2D has no size, which belongs to BoxCollider2D. Here every collider is this
	/// box.
	/// </summary>
	public class Collider2D : Component
	{
		public bool isTrigger;

		// The box's width and height, centred on the object
		public Vector2 size = new Vector2(1, 1);

		public Rigidbody2D attachedRigidbody => GetComponent<Rigidbody2D>();

		// Whether this box overlaps a box of this size at that centre
		internal bool Overlaps(Vector2 centre, Vector2 other)
		{
			return MathF.Abs(centre.x - transform.position.x) * 2 < size.x + other.x
				&& MathF.Abs(centre.y - transform.position.y) * 2 < size.y + other.y;
		}
	}

	// What a collider hears of the one it meets
	public class Collision2D
	{
		public Collider2D collider;
	}

	public static class Physics2D
	{
		// The colliders that touched each other after the last step
		private static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

		// The collider whose box holds the point
		public static Collider2D OverlapPoint(Vector2 point) => GameObject.All<Collider2D>().FirstOrDefault(c => c.Overlaps(point, Vector2.zero));

		// One step of fixedDeltaTime: forces and drag change the velocities, bodies move, colliders that begin to
		// overlap each hear of the other, and each trigger hears of the bodies' colliders inside it
		internal static void Step()
		{
			foreach (Rigidbody2D body in GameObject.All<Rigidbody2D>())
			{
				body.velocity = (body.velocity + body.force * Time.fixedDeltaTime) * (1 - body.drag * Time.fixedDeltaTime);
				body.force = Vector2.zero;
				body.transform.position = body.target ?? (Vector2)body.transform.position + body.velocity * Time.fixedDeltaTime;
				body.target = null;
			}

			List<Collider2D> colliders = GameObject.All<Collider2D>();
			HashSet<(Collider2D, Collider2D)> touchingNow = new HashSet<(Collider2D, Collider2D)>();
			// Here any two non-trigger colliders that begin to overlap hear of each other, even
			// with no Rigidbody2D. Unity needs one on at least one of the two.
			foreach (Collider2D collider in colliders.Where(c => !c.isTrigger))
				foreach (Collider2D other in colliders.Where(c => c != collider && !c.isTrigger && c.Overlaps(collider.transform.position, collider.size)))
				{
					touchingNow.Add((collider, other));
					if (!touching.Contains((collider, other)))
						Engine.Send(collider.gameObject.components, "OnCollisionEnter2D", new Collision2D { collider = other });
				}
			touching = touchingNow;

			// Only the trigger hears OnTriggerStay2D here. Unity sends it to the other collider
			// too.
			foreach (Collider2D trigger in colliders.Where(c => c.isTrigger))
				foreach (Collider2D other in colliders.Where(c => c != trigger && c.attachedRigidbody != null && c.Overlaps(trigger.transform.position, trigger.size)))
					Engine.Send(trigger.gameObject.components, "OnTriggerStay2D", other);
		}
	}

	public class Camera : Component
	{
		// An orthographic camera: half the view's height in world units, and the screen in pixels
		public float orthographicSize = 5;
		/// <summary>
		/// These are fixed here, where Unity's camera takes them from the screen.
		/// </summary>
		public int pixelWidth = 800, pixelHeight = 600;

		public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float unitsPerPixel = 2 * orthographicSize / pixelHeight;
			return new Vector3(transform.position.x + (position.x - pixelWidth / 2f) * unitsPerPixel, transform.position.y + (position.y - pixelHeight / 2f) * unitsPerPixel);
		}
	}

	// The host's part: runs the frames as Unity does
	public static class Engine
	{
		// One frame: Start for each new behaviour, FixedUpdate, a physics step, Update, then the scene a load asked for
		public static void Frame()
		{
			foreach (MonoBehaviour behaviour in GameObject.All<MonoBehaviour>().Where(b => !b.started))
			{
				behaviour.started = true;
				behaviour.Send("Start");
			}
			Send(GameObject.All<MonoBehaviour>(), "FixedUpdate");
			Physics2D.Step();
			Send(GameObject.All<MonoBehaviour>(), "Update");
			Input.EndFrame();

			if (SceneManagement.SceneManager.loading is int index)
			{
				SceneManagement.SceneManager.loading = null;
				Load(index);
			}
		}

		// The scene's objects go and the host lays out the scene of that build index
		public static void Load(int index)
		{
			GameObject.scene.Clear();
			SceneManagement.SceneManager.layout(index);
		}

		internal static void Send(IEnumerable<Component> components, string message, params object[] args)
		{
			foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>())
				behaviour.Send(message, args);
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		// The host lays out the scene of a build index; a load waits for the end of the frame
		public static Action<int> layout;
		internal static int? loading;

		public static void LoadScene(int sceneBuildIndex)
		{
			loading = sceneBuildIndex;
		}
	}
}
