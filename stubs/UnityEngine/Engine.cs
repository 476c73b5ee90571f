/*
 * Stands in for the Unity engine; it is not Unity. Engine is the host's side of it, which Unity
 * keeps inside: the build settings, the layer names, level loading and the frame loop. Beside it
 * are the engine's static services that the scripts call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>
		/// The builder of each level by build index, as the build settings list the scenes.
		/// </summary>
		public static readonly Dictionary<int, Action> Levels = new Dictionary<int, Action> ();

		/// <summary>
		/// Unity's built-in layers; the host names the user layers (8 and up).
		/// </summary>
		public static readonly string[] LayerNames = new string[32];

		/// <summary>
		/// The rays that Gizmos.DrawRay recorded, for the host to show.
		/// </summary>
		public static readonly List<(Vector3 from, Vector3 direction, Color color)> GizmoRays = new List<(Vector3, Vector3, Color)> ();

		internal static readonly List<GameObject> objects = new List<GameObject> ();
		internal static readonly List<Object> doomed = new List<Object> ();
		internal static bool loading;
		internal static int? pendingLevel;
		static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo> ();

		static Engine () {
			LayerNames[0] = "Default";
			LayerNames[1] = "TransparentFX";
			LayerNames[2] = "Ignore Raycast";
			LayerNames[4] = "Water";
			LayerNames[5] = "UI";
		}

		/*
		 * Tears down the loaded level and runs the builder of this one; then every behaviour gets
		 * Awake. An index with no builder logs an error and loads nothing.
		 */
		public static void LoadLevel (int index) {
			if (!Levels.TryGetValue (index, out Action build)) {
				Debug.LogError ("Level " + index + " couldn't be loaded because it has not been added to the build settings");
				return;
			}
			foreach (GameObject obj in objects.ToArray ()) {
				Kill (obj);
			}
			doomed.Clear ();
			Application.loadedLevel = index;
			loading = true;
			build ();
			loading = false;
			foreach (GameObject obj in objects.ToArray ()) {
				Wake (obj);
			}
		}

		/*
		 * Makes a built object an asset: it and its children leave the level, get no messages and
		 * are not rendered; only its copies are.
		 */
		public static void Prefab (GameObject obj) {
			objects.Remove (obj);
			foreach (Transform child in obj.transform.children) {
				Prefab (child.gameObject);
			}
		}

		/*
		 * One frame: audio runs on, pending Starts, every Update, the agents walk, every camera
		 * renders, destroyed objects go and a level asked for loads.
		 */
		public static void Frame (float deltaTime, bool mouseButtonDown = false, bool mouseButtonHeld = false) {
			Time.deltaTime = deltaTime;
			Time.realtimeSinceStartup += deltaTime;
			Input.Set (mouseButtonDown, mouseButtonDown || mouseButtonHeld);
			foreach (AudioSource source in Live<AudioSource> ()) {
				source.Advance (deltaTime);
			}
			StartPending ();
			foreach (MonoBehaviour behaviour in Live<MonoBehaviour> ().ToArray ()) {
				if (behaviour.started && behaviour.enabled && !behaviour.destroyed) {
					Send (behaviour, "Update");
				}
			}
			StartPending ();
			foreach (NavMeshAgent agent in Live<NavMeshAgent> ()) {
				agent.Step (deltaTime);
			}
			foreach (Camera camera in Live<Camera> ().Where (camera => camera.enabled).ToArray ()) {
				Camera.current = camera;
				foreach (Renderer renderer in Live<Renderer> ().ToArray ()) {
					renderer.gameObject.SendMessage ("OnWillRenderObject");
				}
				Camera.current = null;
			}
			foreach (Object obj in doomed.ToArray ()) {
				Kill (obj);
			}
			doomed.Clear ();
			if (pendingLevel.HasValue) {
				int index = pendingLevel.Value;
				pendingLevel = null;
				LoadLevel (index);
			}
		}

		internal static IEnumerable<T> Live<T> () where T : Object {
			return objects.SelectMany (obj => obj.components).OfType<T> ();
		}

		internal static void Wake (GameObject obj) {
			foreach (GameObject each in obj.GetComponentsInChildren<Transform> ().Select (transform => transform.gameObject)) {
				each.SendMessage ("Awake");
			}
		}

		static void StartPending () {
			foreach (MonoBehaviour behaviour in Live<MonoBehaviour> ().Where (behaviour => !behaviour.started && behaviour.enabled).ToArray ()) {
				behaviour.started = true;
				Send (behaviour, "Start");
			}
		}

		static void Kill (Object obj) {
			obj.destroyed = true;
			if (obj is GameObject gameObject) {
				gameObject.transform.parent = null;
				objects.Remove (gameObject);
				foreach (Component component in gameObject.components) {
					component.destroyed = true;
				}
				foreach (Transform child in gameObject.transform.children.ToArray ()) {
					Kill (child.gameObject);
				}
			}
		}

		/*
		 * Calls a message on a MonoBehaviour by name, private or not, in its class or a base class.
		 * An exception is logged and the frame goes on, as in Unity.
		 */
		internal static void Send (Component component, string message) {
			if (!(component is MonoBehaviour) || component.destroyed) {
				return;
			}
			Type type = component.GetType ();
			if (!messages.TryGetValue ((type, message), out MethodInfo method)) {
				for (Type declaring = type; method == null && declaring != typeof (MonoBehaviour); declaring = declaring.BaseType) {
					method = declaring.GetMethod (message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, Type.EmptyTypes);
				}
				messages[(type, message)] = method;
			}
			try {
				method?.Invoke (component, null);
			} catch (TargetInvocationException thrown) {
				Debug.LogError (thrown.InnerException);
			}
		}
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
	}

	public static class Input
	{
		static bool buttonDown;
		static bool buttonHeld;

		internal static void Set (bool down, bool held) {
			buttonDown = down;
			buttonHeld = held;
		}

		public static bool GetMouseButtonDown (int button) {
			return button == 0 && buttonDown;
		}

		public static bool GetMouseButton (int button) {
			return button == 0 && buttonHeld;
		}
	}

	public static class Screen
	{
		public static bool lockCursor { get; set; }
	}

	public static class Application
	{
		public static int loadedLevel { get; internal set; }

		/*
		 * The level loads at the end of the frame.
		 */
		public static void LoadLevel (int index) {
			Engine.pendingLevel = index;
		}
	}

	public static class Debug
	{
		public static void Log (object message) {
			Console.WriteLine (message);
		}

		public static void LogWarning (object message) {
			Console.WriteLine ("Warning: " + message);
		}

		public static void LogError (object message) {
			Console.WriteLine ("Error: " + message);
		}
	}

	public static class Gizmos
	{
		public static Color color { get; set; } = Color.white;

		public static void DrawRay (Vector3 from, Vector3 direction) {
			Engine.GizmoRays.Add ((from, direction, color));
		}
	}
}
