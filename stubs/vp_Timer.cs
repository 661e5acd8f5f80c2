// Stand-in for the vp_Timer scheduling library: callbacks after a delay on the engine's frame
// clock. Its timers live on a hidden scene object, so a level load drops them with the scene.
using UnityEngine;

public delegate void vp_GlobalCallback();

public class vp_Timer : MonoBehaviour
{
	public delegate void Callback();

	public class Handle
	{
	}

	static vp_Timer runner;

	public static void In(float delay, Callback callback, Handle timerHandle = null){
		if(runner == null){
			runner = new GameObject("vp_Timer").AddComponent<vp_Timer>();
		}
		Engine.Schedule(runner, null, () => callback(), delay, -1);
	}
}
