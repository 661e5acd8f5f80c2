/*
 * Awake registers the scene's popup for the static calls. ShowInput fills the labels and input,
 * stores the three callbacks, and shows the panel with the input selected. The buttons and the
 * input's submit then run those callbacks through OnLeft, OnRight and OnSubmit. HidePopUp drops
 * the selection and hides the panel.
 */
using UnityEngine;

/// <summary>
/// An input popup with a title and two buttons; static calls go to the one in the scene.
/// </summary>
public class UIPopUp : MonoBehaviour
{
	public GameObject panel;
	public UILabel titleLabel;
	public UIInput input;
	public UILabel leftLabel;
	public UILabel rightLabel;

	vp_GlobalCallback onSubmit, onLeft, onRight;

	static UIPopUp instance;

	void Awake(){
		instance = this;
	}

	public static void ShowInput(string text, string title, int limit, UIInput.KeyboardType keyboardType, vp_GlobalCallback onSubmit, string leftText, vp_GlobalCallback onLeft, string rightText, vp_GlobalCallback onRight){
		instance.titleLabel.text = title;
		// The limit is set before the text, so the text is cut to it: a limit of 3 turns "Player"
		// into "Pla".
		instance.input.characterLimit = limit;
		instance.input.value = text;
		instance.leftLabel.text = leftText;
		instance.rightLabel.text = rightText;
		instance.onSubmit = onSubmit;
		instance.onLeft = onLeft;
		instance.onRight = onRight;
		instance.panel.SetActive(true);
		instance.input.isSelected = true;
	}

	public static string GetInputText(){
		return instance.input.value;
	}

	public static void SetInputText(string text){
		instance.input.value = text;
	}

	public static void HidePopUp(string name){
		instance.input.isSelected = false;
		instance.panel.SetActive(false);
	}

	public void OnSubmit(){
		onSubmit();
	}

	public void OnLeft(){
		onLeft();
	}

	public void OnRight(){
		onRight();
	}
}
