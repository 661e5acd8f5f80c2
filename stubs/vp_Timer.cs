// Stand-in for the vp_Timer scheduling library: callbacks after a delay on the engine's frame
// clock. Its timers live on a hidden scene object, so a level load drops them with the scene.
using UnityEngine;

public delegate void vp_GlobalCallback();

public class vp_Timer : MonoBehaviour
{
	public delegate void Callback();

	/// <summary>Handed in again, it cancels the event it held.</summary>
	public class Handle
	{
		internal System.Action action;
	}

	static vp_Timer runner;

	public static void In(float delay, Callback callback, Handle timerHandle = null){
		if(runner == null){
			runner = new GameObject("vp_Timer").AddComponent<vp_Timer>();
		}
		System.Action action = () => callback();
		if(timerHandle != null){
			Engine.timers.RemoveAll(t => t.action != null && t.action == timerHandle.action);
			timerHandle.action = action;
		}
		Engine.Schedule(runner, null, action, delay, -1);
	}
}
