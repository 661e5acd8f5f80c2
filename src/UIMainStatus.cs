/*
 * Shows a status text on one shared label and hides it after a delay through a timer; Start must
 * register the instance before any ShowText call.
 */
using UnityEngine;

public class UIMainStatus : MonoBehaviour {

	public UILabel label;

	static UIMainStatus instance;
	static vp_Timer.Handle hideTimer = new vp_Timer.Handle();

	void Start() {
	
		// register singleton
		instance = this;

	}

	public static void ShowText(string text) {

		ShowText(text, 5.0f);

	}

	public static void ShowText(string text, float duration) {

		instance.label.text = text;
		instance.label.gameObject.SetActive(true);

		// A new text restarts the one hiding timer.
		vp_Timer.In(duration, HideText, hideTimer);
		
	}

	static void HideText() {

		// Runs when the timer fires; the text stays set, and only the label is hidden.
		instance.label.gameObject.SetActive(false);

	}

}
