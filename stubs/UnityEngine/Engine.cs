// Stand-in for the game engine's player loop (UnityEngine): frames, script messages, timers,
// cloning, scene loading, and the small services the scripts call. The host (example/) registers
// the scenes and prefabs and runs the frames.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
	public static class Engine
	{
		internal class Timer
		{
			public MonoBehaviour owner;
			public string method;
			public Action action;
			public double due;
			public float repeat;
		}

		public static List<GameObject> objects = new List<GameObject>();
		public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		/// <summary>Runs first in every frame (the network's dispatch).</summary>
		public static event Action beforeFrame;
		internal static List<Timer> timers = new List<Timer>();
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static string pendingLevel;
		static bool inFrame;

		/// <summary>
		/// A GameObject kept out of the scene, to be cloned with Instantiate.
		/// </summary>
		public static GameObject Prefab(string name){
			return new GameObject(name, true);
		}

		public static void Frame(){
			inFrame = true;
			Time.frameCount++;
			if(beforeFrame != null){
				beforeFrame();
			}
			foreach(MonoBehaviour mb in Behaviours()){
				if(!mb.started && mb.gameObject.activeInHierarchy){
					mb.started = true;
					Call(mb, "Start");
				}
			}
			// Only Start, Update and OnGUI are called in a frame here; Unity also calls
			// FixedUpdate and LateUpdate, which no script receives in this stub.
			foreach(MonoBehaviour mb in Behaviours()){
				if(mb.started && mb.gameObject.activeInHierarchy){
					Call(mb, "Update");
				}
			}
			RunTimers();
			GUI.drawn.Clear();
			foreach(MonoBehaviour mb in Behaviours()){
				if(mb.started && mb.gameObject.activeInHierarchy){
					Call(mb, "OnGUI");
				}
			}
			Input.lastKeys = new HashSet<KeyCode>(Input.keys);
			inFrame = false;
			if(pendingLevel != null){
				Load();
			}
		}

		public static void Wait(float seconds){
			for(int i = (int)Math.Round(seconds / Time.deltaTime); i > 0; i--){
				Frame();
			}
		}

		/// <summary>
		/// Sends a message to every script on active objects, as the engine and the network
		/// library do with their callbacks.
		/// </summary>
		public static void Broadcast(string methodName, params object[] args){
			foreach(MonoBehaviour mb in Behaviours()){
				Call(mb, methodName, args);
			}
		}

		static List<MonoBehaviour> Behaviours(){
			return objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<MonoBehaviour>().Where(mb => mb.awoken).ToList();
		}

		internal static void Call(MonoBehaviour mb, string name, params object[] args){
			MethodInfo m = Find(mb.GetType(), name, args.Length);
			if(m == null || mb.destroyed){
				return;
			}
			try{
				m.Invoke(mb, m.GetParameters().Length == 0 ? null : args);
			}
			catch(TargetInvocationException e){
				// As in the engine, an exception in a script is logged and the frame goes on.
				Debug.Log("exception: " + e.InnerException);
			}
		}

		static MethodInfo Find(Type type, string name, int argCount){
			string key = type.FullName + "." + name + argCount;
			MethodInfo m;
			if(!methods.TryGetValue(key, out m)){
				for(Type t = type; m == null && t != null; t = t.BaseType){
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(mi => mi.Name == name && mi.GetParameters().Length <= argCount);
				}
				methods[key] = m;
			}
			return m;
		}

		internal static void Wake(MonoBehaviour mb){
			if(!mb.awoken){
				mb.awoken = true;
				Call(mb, "Awake");
			}
			Call(mb, "OnEnable");
		}

		internal static void Activate(GameObject g, bool active){
			foreach(Component c in g.components.ToArray()){
				if(c is MonoBehaviour mb){
					if(active){
						Wake(mb);
					}
					else if(mb.awoken){
						Call(mb, "OnDisable");
					}
				}
			}
			foreach(Transform child in g.transform.children.ToArray()){
				if(child.gameObject.activeSelf){
					Activate(child.gameObject, active);
				}
			}
		}

		internal static void Remove(GameObject g){
			g.destroyed = true;
			foreach(Component c in g.components){
				c.destroyed = true;
			}
			objects.Remove(g);
			foreach(Transform child in g.transform.children.ToArray()){
				Remove(child.gameObject);
			}
		}

		internal static void Schedule(MonoBehaviour owner, string method, Action action, float delay, float repeat){
			timers.Add(new Timer{ owner = owner, method = method, action = action, due = Time.time + delay, repeat = repeat });
		}

		static void RunTimers(){
			while(true){
				Timer t = timers.Where(x => x.due <= Time.time + 1e-6).OrderBy(x => x.due).FirstOrDefault();
				if(t == null){
					return;
				}
				if(t.repeat < 0 || t.owner == null){
					timers.Remove(t);
				}
				else{
					t.due += t.repeat;
				}
				if(t.owner == null){
					continue;
				}
				if(t.action != null){
					try{
						t.action();
					}
					catch(Exception e){
						Debug.Log("exception: " + e);
					}
				}
				else{
					Call(t.owner, t.method);
				}
			}
		}

		internal static void LoadLevel(string name){
			pendingLevel = name;
			if(!inFrame){
				Load();
			}
		}

		static void Load(){
			string name = pendingLevel;
			pendingLevel = null;
			foreach(GameObject g in objects.ToArray()){
				Transform root = g.transform;
				while(root.parent != null){
					root = root.parent;
				}
				if(!root.gameObject.kept){
					Remove(g);
				}
			}
			timers.RemoveAll(t => t.owner == null);
			scenes[name]();
		}

		/// <summary>
		/// Copies the object with its children and components; references that point inside the
		/// original point inside the copy. Public fields are copied, as the engine serializes them.
		/// </summary>
		internal static GameObject Clone(GameObject original, Vector3? position, Vector3? angles){
			Dictionary<object, object> map = new Dictionary<object, object>();
			GameObject copy = CopyTree(original, null, map);
			if(position.HasValue){
				copy.transform.position = position.Value;
				copy.transform.eulerAngles = angles.Value;
			}
			foreach(KeyValuePair<object, object> pair in map.ToArray()){
				if(pair.Key is Component && !(pair.Key is Transform)){
					// Only public fields are carried over; Unity's Instantiate also copies private
					// fields marked for serialization, which here keep the new instance's
					// defaults.
					foreach(FieldInfo f in pair.Key.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public)){
						f.SetValue(pair.Value, Remap(f.GetValue(pair.Key), map));
					}
				}
			}
			foreach(GameObject g in map.Values.OfType<GameObject>()){
				objects.Add(g);
			}
			foreach(GameObject g in map.Values.OfType<GameObject>()){
				g.prefab = false;
				if(g.activeInHierarchy){
					foreach(MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToArray()){
						Wake(mb);
					}
				}
			}
			return copy;
		}

		static GameObject CopyTree(GameObject original, Transform parent, Dictionary<object, object> map){
			GameObject g = new GameObject(original.name, true);
			g.activeSelf = original.activeSelf;
			g.transform.parent = parent;
			map[original] = g;
			map[original.transform] = g.transform;
			g.transform.localPosition = original.transform.localPosition;
			g.transform.eulerAngles = original.transform.eulerAngles;
			g.transform.localScale = original.transform.localScale;
			foreach(Component c in original.components){
				if(!(c is Transform)){
					Component n = (Component)Activator.CreateInstance(c.GetType());
					n.mGameObject = g;
					g.components.Add(n);
					map[c] = n;
				}
			}
			foreach(Transform child in original.transform.children){
				CopyTree(child.gameObject, g.transform, map);
			}
			return g;
		}

		static object Remap(object value, Dictionary<object, object> map){
			object mapped;
			if(value is Object && map.TryGetValue(value, out mapped)){
				return mapped;
			}
			UnityEvent e = value as UnityEvent;
			if(e != null){
				UnityEvent copy = new UnityEvent();
				foreach(UnityAction call in e.calls){
					object target = call.Target != null && map.TryGetValue(call.Target, out mapped) ? mapped : call.Target;
					copy.AddListener((UnityAction)Delegate.CreateDelegate(typeof(UnityAction), target, call.Method));
				}
				return copy;
			}
			return value;
		}
	}

	public static class Time
	{
		public static int frameCount;
		/// <summary>A fixed step: every frame is this long.</summary>
		public static float deltaTime = 0.05f;
		/// <summary>
		/// Time moves only as Frame raises frameCount, in fixed 0.05 s steps, so twenty frames make
		/// one second; in Unity it follows the real clock and frames vary in length.
		/// </summary>
		public static float time { get{ return frameCount * deltaTime; } }
	}

	public enum RuntimePlatform{ LinuxPlayer, WindowsEditor, OSXEditor, Android, IPhonePlayer }

	public static class Application
	{
		/// <summary>
		/// Fixed at LinuxPlayer whatever the machine; Unity reports the platform actually running.
		/// </summary>
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;

		/// <summary>
		/// Drops the objects not kept with DontDestroyOnLoad and builds the named scene; called in a
		/// frame, at its end.
		/// </summary>
		public static void LoadLevel(string name){
			Engine.LoadLevel(name);
		}
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed sizes unless the host sets them; Unity reports the real screen or window size.
		/// </summary>
		public static int width = 1280;
		public static int height = 720;
		/// <summary>0 where the device does not tell.</summary>
		public static float dpi;
	}

	public static class Resources
	{
		/// <summary>
		/// Filled by the host; Load looks up the exact path only and gives null otherwise, while
		/// Unity loads assets from the project's Resources folders.
		/// </summary>
		public static Dictionary<string, Object> assets = new Dictionary<string, Object>();

		public static Object Load(string path){
			Object o;
			return assets.TryGetValue(path, out o) ? o : null;
		}
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Kept in memory for the life of the process and never written out, unlike Unity, which
		/// saves the values to disk between runs.
		/// </summary>
		static Dictionary<string, object> values = new Dictionary<string, object>();

		public static bool HasKey(string key){ return values.ContainsKey(key); }
		public static void SetString(string key, string value){ values[key] = value; }
		public static string GetString(string key){ return values.TryGetValue(key, out object v) && v is string s ? s : ""; }
		public static void SetInt(string key, int value){ values[key] = value; }
		public static int GetInt(string key){ return values.TryGetValue(key, out object v) && v is int i ? i : 0; }
		public static void DeleteAll(){ values.Clear(); }
	}

	public static class Debug
	{
		public static void Log(object message){
			Console.WriteLine("log: " + message);
		}

		public static void LogWarning(object message){
			Console.WriteLine("warning: " + message);
		}
	}

	public struct RaycastHit
	{
		public Vector3 point;
	}

	/// <summary>
	/// No physics is rebuilt: the scene holds no colliders, so a ray hits nothing.
	/// </summary>
	public static class Physics
	{
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance){
			hitInfo = new RaycastHit();
			return false;
		}
	}
}
