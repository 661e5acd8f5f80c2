/*
 * Keeps handlers per event name in the order they were added. Dispatch calls each one, passing the
 * object only to handlers that take one. A name with no listeners is ignored, and a handler added
 * twice runs twice.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public static class EventSystem
{
	static Dictionary<string, List<Delegate>> listeners = new Dictionary<string, List<Delegate>>();

	public static void AddEventListener(string name, Action handler){
		AddListener(name, handler);
	}

	public static void AddEventListener(string name, Action<object> handler){
		AddListener(name, handler);
	}

	static void AddListener(string name, Delegate handler){
		if(!listeners.ContainsKey(name)){
			listeners[name] = new List<Delegate>();
		}
		listeners[name].Add(handler);
	}

	public static void Dispatch(string name){
		Dispatch(name, null);
	}

	public static void Dispatch(string name, object obj){
		if(!listeners.ContainsKey(name)){
			return;
		}
		List<Delegate> handlers = listeners[name];
		// Handlers of destroyed objects (a scene that was left) are dropped.
		handlers.RemoveAll(h => h.Target is UnityEngine.Object && (UnityEngine.Object)h.Target == null);
		// Looping over a copy lets a handler add listeners to this event without breaking the
		// loop.
		foreach(Delegate h in handlers.ToArray()){
			if(h is Action){
				((Action)h)();
			}
			else{
				((Action<object>)h)(obj);
			}
		}
	}
}
