using UnityEngine;

using UnityEngine.Events; // for UnityEvent

public class UIEventClick : MonoBehaviour {

	public UnityEvent onClick;

	/// <summary>
	/// NGUI sends this message when the object is clicked.
	/// </summary>
	void OnClick() {
		// if UIEvent has an callback, invoke it
		if(onClick != null) {
			onClick.Invoke();
		}
	}
}
