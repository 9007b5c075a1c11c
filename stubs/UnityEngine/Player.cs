// Stand-in for the Unity engine (written here, not Unity's code): time, input, screen, saved
// settings, scene loading and the immediate-mode GUI, as the scripts use them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {
	public static class Time {
		public static float deltaTime;
		public static float timeScale = 1;
	}

	public enum KeyCode { None, A, B, Escape, Home }

	public struct Touch {
		public Vector2 position;
	}

	// A tap or a key press lasts one frame; Engine sets them.
	public static class Input {
		internal static Vector2? tap;
		internal static KeyCode key;

		public static int touchCount { get { return tap.HasValue ? 1 : 0; } }

		public static bool GetMouseButtonDown (int button) {
			return button == 0 && tap.HasValue;
		}

		// Touch positions count y from the bottom of the screen, GUI rects from the top.
		public static Touch GetTouch (int index) {
			return new Touch { position = new Vector2(tap.Value.x, Screen.height - tap.Value.y) };
		}

		public static bool GetKeyDown (KeyCode code) {
			return code == key;
		}
	}

	// The layout's design size, portrait.
	public static class Screen {
		public static int width { get { return 720; } }
		public static int height { get { return 1280; } }
	}

	// Ints by key, 0 when unset, saved to a file beside the running program.
	public static class PlayerPrefs {
		static string path = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
		static Dictionary<string, int> values;

		public static int GetInt (string key) {
			return Values().TryGetValue(key, out int value) ? value : 0;
		}

		public static void SetInt (string key, int value) {
			Values()[key] = value;
			File.WriteAllLines(path, values.Select(pair => pair.Key + "\t" + pair.Value));
		}

		static Dictionary<string, int> Values () {
			if(values == null){
				values = new Dictionary<string, int>();
				if(File.Exists(path))
					foreach(string[] pair in File.ReadAllLines(path).Select(line => line.Split('\t')))
						values[pair[0]] = int.Parse(pair[1]);
			}
			return values;
		}
	}

	public static class Application {
		// The scene changes at the end of the frame.
		public static void LoadLevel (int index) {
			Engine.next = index;
		}

		public static void LoadLevel (string name) {
			Engine.next = Engine.scenes.FindIndex(scene => scene.name == name);
		}

		public static void Quit () {
			Engine.quit = true;
		}
	}

	// The event that OnGUI is called for: the engine calls it once for each event of a frame.
	public class Event {
		public static Event current;
		public EventType type;
	}

	public enum EventType { MouseUp, Repaint, Layout }

	// Records each texture drawn at the frame's repaint in Engine.drawn, with GUI.color's alpha;
	// a button is pressed on the mouse-up event of a tap inside it.
	public static class GUI {
		public static GUISkin skin;
		public static Color color = new Color(1, 1, 1, 1);

		public static void DrawTexture (Rect position, Texture image) {
			if(Event.current.type == EventType.Repaint)
				Engine.drawn.Add((image.name, position, color.a));
		}

		public static bool Button (Rect position, Texture image) {
			DrawTexture(position, image);
			return Event.current.type == EventType.MouseUp && position.Contains(Input.tap.Value);
		}
	}
}
