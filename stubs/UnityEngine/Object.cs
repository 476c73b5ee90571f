/*
 * Stands in for the Unity engine; it is not Unity. Objects, game objects, components and
 * transforms, with only the members that the project's scripts and the example host call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string objectName;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		/// <summary>
		/// False for null and for a destroyed object, as in Unity.
		/// </summary>
		public static implicit operator bool (Object obj) {
			return obj is not null && !obj.destroyed;
		}

		public override string ToString () {
			return name + " (" + GetType ().FullName + ")";
		}

		/*
		 * Copies a GameObject with its components, their field values and its children; references
		 * into the copied hierarchy point at the copies. The copy wakes at once.
		 */
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) {
			var copies = new Dictionary<Object, Object> ();
			GameObject copy = Copy ((GameObject)original, copies);
			foreach (KeyValuePair<Object, Object> pair in copies) {
				if (pair.Key is Component && !(pair.Key is Transform)) {
					for (Type type = pair.Key.GetType (); type != typeof (Component); type = type.BaseType) {
						foreach (FieldInfo field in type.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
							object value = field.GetValue (pair.Key);
							if (value is Object reference && copies.TryGetValue (reference, out Object mapped)) {
								value = mapped;
							}
							field.SetValue (pair.Value, value);
						}
					}
				}
			}
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			Engine.Wake (copy);
			return copy;
		}

		static GameObject Copy (GameObject source, Dictionary<Object, Object> copies) {
			var copy = new GameObject (source.name + "(Clone)");
			copy.layer = source.layer;
			copies[source] = copy;
			copies[source.transform] = copy.transform;
			foreach (Component component in source.components.Skip (1)) {
				copies[component] = copy.Add (component.GetType ());
			}
			foreach (Transform child in source.transform.children) {
				GameObject childCopy = Copy (child.gameObject, copies);
				childCopy.transform.parent = copy.transform;
				childCopy.transform.localPosition = child.localPosition;
				childCopy.transform.localRotation = child.localRotation;
			}
			return copy;
		}

		/*
		 * Removes the object, and a GameObject's children, at the end of the frame.
		 */
		public static void Destroy (Object obj) {
			Engine.doomed.Add (obj);
		}

		public static T[] FindObjectsOfType<T> () where T : Object {
			return Engine.Live<T> ().ToArray ();
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component> ();

		public int layer { get; set; }

		public GameObject (string name) {
			this.name = name;
			Add (typeof (Transform));
			Engine.objects.Add (this);
		}

		public Transform transform {
			get { return (Transform)components[0]; }
		}

		/*
		 * A component added while the game runs wakes at once; one added while a level is built
		 * wakes when the level has loaded.
		 */
		public T AddComponent<T> () where T : Component {
			Component component = Add (typeof (T));
			if (!Engine.loading && Engine.objects.Contains (this)) {
				Engine.Send (component, "Awake");
			}
			return (T)component;
		}

		internal Component Add (Type type) {
			var component = (Component)Activator.CreateInstance (type);
			component.owner = this;
			components.Add (component);
			return component;
		}

		public T GetComponent<T> () where T : Component {
			return components.OfType<T> ().FirstOrDefault ();
		}

		public T[] GetComponentsInChildren<T> () where T : Component {
			return components.OfType<T> ().Concat (transform.children.SelectMany (child => child.GetComponentsInChildren<T> ())).ToArray ();
		}

		/*
		 * Calls the named method, private or not, on every MonoBehaviour of this object.
		 */
		public void SendMessage (string methodName) {
			foreach (Component component in components.ToArray ()) {
				Engine.Send (component, methodName);
			}
		}

		/*
		 * The first live object in the loaded level with this name, or null.
		 */
		public static GameObject Find (string name) {
			return Engine.objects.FirstOrDefault (obj => obj.name == name);
		}
	}

	public class Component : Object
	{
		internal GameObject owner;

		public GameObject gameObject {
			get { return owner; }
		}

		public Transform transform {
			get { return owner.transform; }
		}

		public override string name { get { return owner.name; } set { owner.name = value; } }

		public T GetComponent<T> () where T : Component {
			return owner.GetComponent<T> ();
		}

		public T[] GetComponentsInChildren<T> () where T : Component {
			return owner.GetComponentsInChildren<T> ();
		}
	}

	public class Behaviour : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;
	}

	/*
	 * A child keeps its world pose when parented, then follows its parent.
	 */
	public class Transform : Component
	{
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform> ();

		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;

		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 worldPosition = position;
				Quaternion worldRotation = rotation;
				parentTransform?.children.Remove (this);
				parentTransform = value;
				value?.children.Add (this);
				position = worldPosition;
				rotation = worldRotation;
			}
		}

		public Vector3 position {
			get { return parentTransform is null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition; }
			set { localPosition = parentTransform is null ? value : Quaternion.Inverse (parentTransform.rotation) * (value - parentTransform.position); }
		}

		public Quaternion rotation {
			get { return parentTransform is null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform is null ? value : Quaternion.Inverse (parentTransform.rotation) * value; }
		}

		public Vector3 forward {
			get { return rotation * Vector3.forward; }
		}

		public Vector3 TransformDirection (Vector3 direction) {
			return rotation * direction;
		}

		public void LookAt (Vector3 worldPosition, Vector3 worldUp) {
			rotation = Quaternion.LookRotation (worldPosition - position, worldUp);
		}
	}

	[AttributeUsage (AttributeTargets.Field)]
	public class HideInInspector : Attribute
	{
	}
}
