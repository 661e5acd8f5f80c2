/*
 * Keeps the newest maxLines status lines in the label, oldest first.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIStatus : MonoBehaviour
{
	public UILabel label;
	public int maxLines = 5;

	public static UIStatus instance;

	List<string> lines = new List<string>();

	void Awake(){
		instance = this;
	}

	public void OnNewLine(string text){
		lines.Add(text);
		// With maxLines at 5, a sixth line drops the first.
		if(lines.Count > maxLines){
			lines.RemoveAt(0);
		}
		label.text = string.Join("\n", lines.ToArray());
	}
}
