/*
 * ShowLabel shows the text and schedules HideLabel after the given number of seconds.
 */
using UnityEngine;

public class mShowToast : MonoBehaviour
{
	public UILabel label;

	static mShowToast instance;

	void Awake(){
		instance = this;
	}

	public static void ShowLabel(string text, float seconds){
		instance.label.text = text;
		instance.label.gameObject.SetActive(true);
		// Cancelling first lets a new toast run its full time.
		instance.CancelInvoke("HideLabel");
		instance.Invoke("HideLabel", seconds);
	}

	void HideLabel(){
		label.gameObject.SetActive(false);
	}
}
