// Stand-in for the game engine's input and immediate-mode GUI (UnityEngine): reads what the host
// set for the frame, and records what the scripts drew.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode{ None, Tab, Space, F, T, Mouse0 }

	public enum TouchPhase{ Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;
	}

	/// <summary>
	/// The host sets keys (held now), axes, the mouse and the touches of the coming frame; the
	/// edges come from comparing with the keys of the frame before. Mouse button 0 is KeyCode.Mouse0.
	/// </summary>
	public static class Input
	{
		public static HashSet<KeyCode> keys = new HashSet<KeyCode>();
		internal static HashSet<KeyCode> lastKeys = new HashSet<KeyCode>();
		public static Dictionary<string, float> axes = new Dictionary<string, float>();
		public static List<Touch> touches = new List<Touch>();
		public static Vector3 mousePosition;

		public static bool GetKey(KeyCode key){ return keys.Contains(key); }
		public static bool GetKeyUp(KeyCode key){ return !keys.Contains(key) && lastKeys.Contains(key); }
		static bool GetKeyDown(KeyCode key){ return keys.Contains(key) && !lastKeys.Contains(key); }

		public static bool GetMouseButton(int button){ return button == 0 && GetKey(KeyCode.Mouse0); }
		public static bool GetMouseButtonDown(int button){ return button == 0 && GetKeyDown(KeyCode.Mouse0); }
		public static bool GetMouseButtonUp(int button){ return button == 0 && GetKeyUp(KeyCode.Mouse0); }

		public static float GetAxisRaw(string axisName){
			float v;
			return axes.TryGetValue(axisName, out v) ? v : 0;
		}

		public static int touchCount { get{ return touches.Count; } }
		public static Touch GetTouch(int index){ return touches[index]; }
	}

	/// <summary>
	/// Records each control drawn in the frame's OnGUI. A button returns true once when the host
	/// clicked its text; a text field returns what the host typed.
	/// </summary>
	public static class GUI
	{
		public static List<string> drawn = new List<string>();
		public static string click, typed;

		public static bool Button(Rect position, string text){
			drawn.Add("[" + text + "]");
			if(click == text){
				click = null;
				return true;
			}
			return false;
		}

		public static void Label(Rect position, string text){
			drawn.Add(text);
		}

		public static string TextField(Rect position, string text){
			if(typed != null){
				text = typed;
				typed = null;
			}
			drawn.Add("<" + text + ">");
			return text;
		}
	}
}
