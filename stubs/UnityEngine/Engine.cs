// Stand-in for the Unity engine's player loop (written here, not Unity's code): scenes, frames,
// box physics and input, in their plainest form. The host registers scenes and runs frames.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public static class Engine {
		public const float frameTime = 0.02f;
		public static List<GameObject> objects = new List<GameObject>();
		public static List<(string texture, Rect rect, float alpha)> drawn = new List<(string, Rect, float)>();
		public static bool quit;
		internal static List<(string name, Action build)> scenes = new List<(string, Action)>();
		internal static int next = -1;
		internal static List<GameObject> destroyed = new List<GameObject>();
		static HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
		static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

		public static void AddScene (string name, Action build) {
			scenes.Add((name, build));
		}

		// Replaces every object of the scene with the new scene's; static fields keep their values.
		public static void Load (int index) {
			objects.Clear();
			started.Clear();
			contacts.Clear();
			Console.WriteLine("scene " + scenes[index].name);
			scenes[index].build();
		}

		// Takes an object and its children out of the scene, as Destroy does and as a prefab is kept.
		public static void Remove (GameObject obj) {
			objects.Remove(obj);
			foreach(Transform child in obj.transform.children)
				Remove(child.gameObject);
		}

		public static void Wait (float seconds) {
			for(int i = (int)Math.Round(seconds / frameTime); i > 0; i--)
				Frame();
		}

		// A tap at a screen point measured from the top left, lasting one frame.
		public static void Tap (float x, float y) {
			Input.tap = new Vector2(x, y);
			Frame();
		}

		public static void Key (KeyCode key) {
			Input.key = key;
			Frame();
		}

		// Start on new behaviours, FixedUpdate and a physics step, Update, then OnGUI for each GUI
		// event: layout, the mouse-up of a tap, repaint.
		public static void Frame () {
			Time.deltaTime = frameTime * Time.timeScale;
			List<MonoBehaviour> behaviours = Components<MonoBehaviour>();
			foreach(MonoBehaviour behaviour in behaviours)
				if(started.Add(behaviour))
					Send(behaviour, "Start");
			foreach(MonoBehaviour behaviour in behaviours)
				Send(behaviour, "FixedUpdate");
			Physics();
			foreach(MonoBehaviour behaviour in behaviours)
				Send(behaviour, "Update");
			drawn.Clear();
			foreach(EventType type in Input.tap.HasValue ? new[] { EventType.Layout, EventType.MouseUp, EventType.Repaint } : new[] { EventType.Layout, EventType.Repaint }){
				Event.current = new Event { type = type };
				foreach(MonoBehaviour behaviour in behaviours){
					GUI.color = new Color(1, 1, 1, 1);
					Send(behaviour, "OnGUI");
				}
			}
			Input.tap = null;
			Input.key = KeyCode.None;
			destroyed.ForEach(Remove);
			destroyed.Clear();
			if(next >= 0){
				Load(next);
				next = -1;
			}
		}

		static List<T> Components<T> () {
			return objects.SelectMany(obj => obj.components).OfType<T>().ToList();
		}

		// Messages are private in the scripts, so they are found by reflection, as Unity does.
		static void Send (MonoBehaviour behaviour, string message, params object[] args) {
			behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(behaviour, args);
		}

		static void Send (GameObject obj, string message, object arg) {
			foreach(MonoBehaviour behaviour in obj.components.OfType<MonoBehaviour>().ToList())
				Send(behaviour, message, arg);
		}

		// Bodies fall and move; a Rigidbody's collider that starts to overlap another box sends
		// OnTriggerEnter or OnCollisionEnter to both objects, once per contact.
		static void Physics () {
			foreach(Rigidbody body in Components<Rigidbody>()){
				body.velocity.y -= 9.81f * Time.deltaTime;
				body.transform.position += body.velocity * Time.deltaTime;
			}
			List<BoxCollider> colliders = Components<BoxCollider>();
			foreach(BoxCollider a in colliders.Where(collider => collider.GetComponent<Rigidbody>() != null))
				foreach(BoxCollider b in colliders.Where(collider => collider.gameObject != a.gameObject)){
					if(!Overlap(a, b)){
						contacts.Remove((a, b));
					}else if(contacts.Add((a, b))){
						if(a.isTrigger || b.isTrigger){
							Send(a.gameObject, "OnTriggerEnter", b);
							Send(b.gameObject, "OnTriggerEnter", a);
						}else{
							Send(a.gameObject, "OnCollisionEnter", new Collision(b.gameObject));
							Send(b.gameObject, "OnCollisionEnter", new Collision(a.gameObject));
						}
					}
				}
		}

		static bool Overlap (BoxCollider a, BoxCollider b) {
			Vector3 apart = a.transform.position - b.transform.position;
			Vector3 reach = (a.size + b.size) * 0.5f;
			return Math.Abs(apart.x) < reach.x && Math.Abs(apart.y) < reach.y && Math.Abs(apart.z) < reach.z;
		}
	}
}
