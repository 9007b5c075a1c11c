// The host's part of the Unity engine: the two scenes, put together in code as the editor
// would, with blank placeholder textures named after their fields.
using System.Linq;
using System.Reflection;
using UnityEngine;

public class Scenes {
	public static void Register () {
		Engine.AddScene("title", Title);
		Engine.AddScene("play", Play);
	}

	static void Title () {
		Placeholders(new GameObject("begin").AddComponent<begin>());
	}

	static void Play () {
		GameManager manager = new GameObject("GameManager").AddComponent<GameManager>();
		Placeholders(manager);
		manager.obstacle = new GameObject[] { Obstacle<obstacle>(), Obstacle<obstacle1>() };
		GameObject player = new GameObject("player");
		player.transform.position = new Vector3(0, 4.5f, 0);
		player.AddComponent<Rigidbody>();
		player.AddComponent<BoxCollider>().size = new Vector3(0.8f, 0.8f, 0.8f);
		control control = player.AddComponent<control>();
		control.se_jump = Sound("se_jump");
		control.se_hit = Sound("se_hit");
		control.se_getScore = Sound("se_getScore");
		// The highest gap reaches y 9, so the ceiling's underside is at 10.
		Box("floor", "deadBoard", null, new Vector3(0, 0, 0), new Vector3(10, 1, 10));
		Box("ceiling", "deadBoard", null, new Vector3(0, 10.5f, 0), new Vector3(10, 1, 10));
	}

	// Boxes above and below a gap 3 high, with a score line trigger in it; kept out of the scene.
	static GameObject Obstacle<T> () where T : MonoBehaviour {
		GameObject root = new GameObject(typeof(T).Name);
		root.AddComponent<T>();
		Box("top", "obstacle", root, new Vector3(0, 11.5f, 0), new Vector3(10, 20, 1));
		Box("bottom", "obstacle", root, new Vector3(0, -11.5f, 0), new Vector3(10, 20, 1));
		Box("score line", "score line", root, new Vector3(0, 0, 0), new Vector3(10, 3, 0.2f)).isTrigger = true;
		Engine.Remove(root);
		return root;
	}

	static BoxCollider Box (string name, string tag, GameObject parent, Vector3 position, Vector3 size) {
		GameObject box = new GameObject(name);
		box.tag = tag;
		box.transform.parent = parent?.transform;
		box.transform.position = position;
		BoxCollider collider = box.AddComponent<BoxCollider>();
		collider.size = size;
		return collider;
	}

	static GameObject Sound (string name) {
		GameObject sound = new GameObject(name);
		sound.AddComponent<AudioSource>();
		return sound;
	}

	static void Placeholders (MonoBehaviour script) {
		foreach(FieldInfo field in script.GetType().GetFields()){
			if(field.FieldType == typeof(Texture2D))
				field.SetValue(script, new Texture2D { name = field.Name });
			else if(field.FieldType == typeof(Texture2D[]))
				field.SetValue(script, Enumerable.Range(0, field.Name == "num" ? 10 : 5).Select(i => new Texture2D { name = field.Name + i }).ToArray());
		}
	}
}
