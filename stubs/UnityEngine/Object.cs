// Stand-in for the game engine's object model (UnityEngine): objects, components, transforms and
// the script messages. Not the engine: only what the scripts call, run for real in this process.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine
{
	public class Object
	{
		static int nextID;
		int instanceID = ++nextID;
		internal bool destroyed;

		public virtual string name { get; set; }

		public int GetInstanceID(){
			return instanceID;
		}

		public static Object Instantiate(Object original){
			return Engine.Clone((GameObject)original, null, null);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation){
			return Engine.Clone((GameObject)original, position, rotation.eulerAngles);
		}

		public static void DontDestroyOnLoad(Object target){
			GameObject g = target as GameObject ?? ((Component)target).gameObject;
			g.kept = true;
		}

		// As in the engine, a destroyed object compares equal to null.
		public static bool operator ==(Object a, Object b){
			bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b){
			return !(a == b);
		}

		public override bool Equals(object o){ return base.Equals(o); }
		public override int GetHashCode(){ return base.GetHashCode(); }
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool activeSelf = true, prefab, kept;
		Transform mTransform;

		public GameObject(string name) : this(name, false){
		}

		internal GameObject(string name, bool prefab){
			this.name = name;
			this.prefab = prefab;
			mTransform = AddComponent<Transform>();
			if(!prefab){
				Engine.objects.Add(this);
			}
		}

		public Transform transform { get{ return mTransform; } }

		public bool activeInHierarchy {
			get{ return activeSelf && !destroyed && (mTransform.parent == null || mTransform.parent.gameObject.activeInHierarchy); }
		}

		/// <summary>
		/// Awake runs at once on an active scene object; on an inactive one, when it is first
		/// activated; never on a prefab.
		/// </summary>
		public T AddComponent<T>() where T : Component, new(){
			T c = new T();
			c.mGameObject = this;
			components.Add(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if(mb != null && !prefab && activeInHierarchy){
				Engine.Wake(mb);
			}
			return c;
		}

		public T GetComponent<T>() where T : class{
			foreach(Component c in components){
				if(c is T t){
					return t;
				}
			}
			return null;
		}

		public void SetActive(bool value){
			if(activeSelf == value){
				return;
			}
			bool was = activeInHierarchy;
			activeSelf = value;
			if(was != activeInHierarchy && !prefab){
				Engine.Activate(this, value);
			}
		}

		/// <summary>
		/// Calls the named method on every script of this object, private ones too.
		/// </summary>
		public void SendMessage(string methodName, object value = null){
			object[] args = value == null ? new object[0] : new object[]{ value };
			foreach(Component c in components.ToArray()){
				if(c is MonoBehaviour mb){
					Engine.Call(mb, methodName, args);
				}
			}
		}
	}

	public class Component : Object
	{
		internal GameObject mGameObject;

		public GameObject gameObject { get{ return mGameObject; } }
		public Transform transform { get{ return mGameObject.transform; } }

		public override string name { get{ return mGameObject.name; } set{ mGameObject.name = value; } }

		public T GetComponent<T>() where T : class{
			return mGameObject.GetComponent<T>();
		}
	}

	/// <summary>
	/// Positions and angles add up along the parents; rotation and scale do not carry to children.
	/// </summary>
	public class Transform : Component
	{
		Transform mParent;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 eulerAngles;
		public Vector3 localScale = Vector3.one;

		public Vector3 position {
			get{ return mParent == null ? localPosition : mParent.position + localPosition; }
			set{ localPosition = mParent == null ? value : value - mParent.position; }
		}

		public Transform parent {
			get{ return mParent; }
			set{
				Vector3 p = position;
				if(mParent != null){
					mParent.children.Remove(this);
				}
				mParent = value;
				if(value != null){
					value.children.Add(this);
				}
				position = p;
			}
		}
	}

	public class MonoBehaviour : Component
	{
		internal bool awoken, started;

		public void Invoke(string methodName, float time){
			Engine.Schedule(this, methodName, null, time, -1);
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate){
			Engine.Schedule(this, methodName, null, time, repeatRate);
		}

		public void CancelInvoke(string methodName){
			Engine.timers.RemoveAll(t => t.owner == this && t.method == methodName);
		}
	}

	public class Camera : Component
	{
		/// <summary>
		/// The viewport (0..1) maps linearly onto the world: one viewport unit is one world unit.
		/// </summary>
		public Vector3 ViewportToWorldPoint(Vector3 position){
			return position;
		}
	}

	public class HeaderAttribute : Attribute
	{
		public HeaderAttribute(string header){
		}
	}

	public class RangeAttribute : Attribute
	{
		public RangeAttribute(float min, float max){
		}
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		internal List<UnityAction> calls = new List<UnityAction>();

		public void AddListener(UnityAction call){
			calls.Add(call);
		}

		public void Invoke(){
			foreach(UnityAction call in calls.ToArray()){
				call();
			}
		}
	}
}
