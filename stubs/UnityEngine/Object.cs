// Stand-in for the Unity engine (written here, not Unity's code): objects, components and the
// scene graph that the scripts use.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public string name;

		// Clones the object's GameObject with its children and components into the scene.
		public static T Instantiate<T> (T original, Vector3 position, Quaternion rotation) where T : Object {
			GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
			GameObject clone = Clone(source, null);
			clone.name += "(Clone)";
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			if(original is Component)
				return (T)(Object)clone.components[source.components.IndexOf((Component)(Object)original)];
			return (T)(Object)clone;
		}

		// The object and its children leave the scene at the end of the frame.
		public static void Destroy (Object obj) {
			Engine.destroyed.Add((GameObject)obj);
		}

		static GameObject Clone (GameObject source, Transform parent) {
			GameObject clone = new GameObject(source.name);
			clone.tag = source.tag;
			clone.transform.parent = parent;
			clone.transform.localPosition = source.transform.localPosition;
			foreach(Component component in source.components){
				if(component is Transform)
					continue;
				Component copy = clone.AddComponent(component.GetType());
				for(Type type = component.GetType(); type != typeof(Component); type = type.BaseType)
					foreach(FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						field.SetValue(copy, field.GetValue(component));
			}
			foreach(Transform child in source.transform.children)
				Clone(child.gameObject, clone.transform);
			return clone;
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public Transform transform;
		internal List<Component> components = new List<Component>();

		// Like Unity, a new GameObject goes into the scene that is loaded.
		public GameObject (string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public T GetComponent<T> () where T : Component {
			foreach(Component component in components)
				if(component is T found)
					return found;
			return null;
		}

		public Component AddComponent (Type type) {
			Component component = (Component)Activator.CreateInstance(type);
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T AddComponent<T> () where T : Component {
			return (T)AddComponent(typeof(T));
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }

		public T GetComponent<T> () where T : Component {
			return gameObject.GetComponent<T>();
		}
	}

	// Start, Update, OnGUI and the rest are found by name and called by Engine.
	public class MonoBehaviour : Component {
	}

	// A child's position follows its parent; there is no rotation or scale.
	public class Transform : Component {
		public Vector3 localPosition;
		public Quaternion rotation;
		internal List<Transform> children = new List<Transform>();
		Transform parentTransform;

		public Vector3 position {
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		// Keeps the world position, as Unity does.
		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 world = position;
				parentTransform?.children.Remove(this);
				parentTransform = value;
				parentTransform?.children.Add(this);
				position = world;
			}
		}

		public void Translate (float x, float y, float z) {
			position += new Vector3(x, y, z);
		}
	}

	public class Rigidbody : Component {
		public Vector3 velocity;
	}

	public class Collider : Component {
		public bool isTrigger;
	}

	public class BoxCollider : Collider {
		public Vector3 size = new Vector3(1, 1, 1);
	}

	public class Collision {
		public GameObject gameObject;

		internal Collision (GameObject other) {
			gameObject = other;
		}
	}

	public class AudioSource : Component {
		public void Play () {
			Console.WriteLine("sound " + gameObject.name);
		}
	}

	public class Texture : Object {
	}

	public class Texture2D : Texture {
	}

	public class GUISkin : Object {
	}
}
