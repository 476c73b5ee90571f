/*
 * Stands in for the Unity engine; it is not Unity. The built-in components and the physics query
 * that the project's scripts use, doing their work plainly: there is no renderer, sound or navmesh.
 */
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		/// <summary>
		/// The camera rendering now, set while OnWillRenderObject runs.
		/// </summary>
		public static Camera current { get; internal set; }
	}

	public class Renderer : Component
	{
		public Material sharedMaterial;
		bool ownMaterial;

		/// <summary>
		/// The first read gives this renderer its own copy of the shared material.
		/// </summary>
		public Material material {
			get {
				if (!ownMaterial) {
					sharedMaterial = sharedMaterial is null ? new Material () : new Material (sharedMaterial);
					ownMaterial = true;
				}
				return sharedMaterial;
			}
		}
	}

	public class Material : Object
	{
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color> ();

		internal Material () {
		}

		public Material (Material source) {
			name = source.name;
			colors = new Dictionary<string, Color> (source.colors);
		}

		public void SetColor (string name, Color value) {
			colors[name] = value;
		}

		public Color GetColor (string name) {
			return colors.TryGetValue (name, out Color value) ? value : Color.white;
		}
	}

	public class TextMesh : Component
	{
		public string text { get; set; } = "";
	}

	public class GUIText : Behaviour
	{
		public string text { get; set; } = "";
		public Color color { get; set; } = Color.white;
	}

	public class GUITexture : Behaviour
	{
	}

	public class Rigidbody : Component
	{
	}

	/*
	 * Each frame the agent walks its object straight toward destination at speed, facing the way
	 * it walks; Stop halts it until a destination is set again.
	 */
	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f;
		Vector3 target;
		bool walking;

		public Vector3 destination {
			get { return target; }
			set { target = value; walking = true; }
		}

		public void Stop () {
			walking = false;
		}

		internal void Step (float deltaTime) {
			Vector3 way = target - transform.position;
			if (!walking || !enabled || way.sqrMagnitude == 0) {
				return;
			}
			var level = new Vector3 (way.x, 0, way.z);
			if (level.sqrMagnitude > 0) {
				transform.rotation = Quaternion.LookRotation (level, Vector3.up);
			}
			float reach = speed * deltaTime;
			transform.position = way.magnitude <= reach ? target : transform.position + way.normalized * reach;
		}
	}

	public class AudioClip : Object
	{
		public float length { get; private set; }

		public static AudioClip Create (string name, int lengthSamples, int channels, int frequency, bool stream) {
			return new AudioClip { name = name, length = (float)lengthSamples / frequency };
		}
	}

	/*
	 * Play runs the clip from its start until its length has run, or for ever with loop.
	 */
	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public bool isPlaying { get; private set; }
		public float time { get; private set; }

		public void Play () {
			time = 0;
			isPlaying = clip;
		}

		internal void Advance (float deltaTime) {
			if (!isPlaying) {
				return;
			}
			time += deltaTime;
			if (time >= clip.length) {
				if (loop) {
					time -= clip.length;
				} else {
					isPlaying = false;
				}
			}
		}
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public float distance { get; internal set; }
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2);

		/*
		 * The nearest enabled collider that the ray meets within maxDistance, on a layer in the
		 * mask. A ray that starts inside a collider does not meet it.
		 */
		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask = DefaultRaycastLayers) {
			hitInfo = new RaycastHit { distance = float.PositiveInfinity };
			Vector3 way = direction.normalized;
			foreach (SphereCollider sphere in Object.FindObjectsOfType<SphereCollider> ()) {
				Vector3 fromCenter = origin - sphere.transform.position;
				float along = Vector3.Dot (fromCenter, way);
				float outside = fromCenter.sqrMagnitude - sphere.radius * sphere.radius;
				float square = along * along - outside;
				if (!sphere.enabled || (layerMask & (1 << sphere.gameObject.layer)) == 0 || outside <= 0 || square < 0) {
					continue;
				}
				float distance = -along - (float)Math.Sqrt (square);
				if (distance >= 0 && distance <= maxDistance && distance < hitInfo.distance) {
					hitInfo = new RaycastHit { collider = sphere, distance = distance };
				}
			}
			return hitInfo.collider;
		}
	}

	public struct LayerMask
	{
		public int value { get; set; }

		public static implicit operator int (LayerMask mask) {
			return mask.value;
		}

		public static implicit operator LayerMask (int intVal) {
			return new LayerMask { value = intVal };
		}

		/*
		 * The index of a built-in or host-named layer, or -1.
		 */
		public static int NameToLayer (string layerName) {
			return Array.IndexOf (Engine.LayerNames, layerName);
		}
	}
}
