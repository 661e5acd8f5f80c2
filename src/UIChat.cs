/*
 * Chat box: Update focuses the input when the Chat key is pressed, OnSubmit strips newlines and
 * filters words before sending through RoundSystem, and OnNewLine shows each received line for
 * about five seconds.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIChat : MonoBehaviour
{
	public UILabel label;
	public UIInput mInput;
	
	public static UIChat instance;

	List<string> textList = new List<string>();

	void Start(){
		instance = this;
	}

	void Update(){
		if(qInput.GetKeyDown("Chat") && !UICamera.inputHasFocus){
			label.text = string.Empty;
			UICamera.selectedObject = mInput.gameObject;
		}
	}

	public void OnSubmit(){
		string t = mInput.value;
		t = t.Replace("\n", string.Empty);
		t = BadWordSystem.Replace(t);
		if(!string.IsNullOrEmpty(t)){
			mInput.value = string.Empty;
			mInput.isSelected = false;
			RoundSystem.instance.OnSendChat(t);
		}
	}

	public void OnNewLine(string text){
		textList.Add(text);
		
		UpdateLabel(true);
	}

	void UpdateLabel(bool clear){
		string mText = string.Empty;
		for(int i = 0; i < textList.Count; i++){
			if(i > 0){
				mText += "\n";
			}
			// Reads the list from its end, so the newest message is on the top line.
			mText += textList[textList.Count - 1 - i];
		}
		label.text = mText;

		if(clear){
			// Each added line schedules one removal, and Remove drops index 0, the oldest line,
			// without scheduling another.
			vp_Timer.In(5f, ()=>{Remove();});
		}
	}

	void Remove(){
		textList.RemoveAt(0);

		UpdateLabel(false);
	}
}
