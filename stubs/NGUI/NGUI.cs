// Stand-in for the UI toolkit (NGUI): labels, an input field, the selection, colour codes in text,
// tweens and localization. Nothing is drawn; the host reads the labels and inputs.
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Events;

public class UILabel : MonoBehaviour
{
	public string text = "";
}

public class UIInput : MonoBehaviour
{
	public enum KeyboardType{ Default }

	public int characterLimit;
	/// <summary>Called when the host submits the typed text.</summary>
	public UnityEvent onSubmit = new UnityEvent();
	string mValue = "";

	public string value {
		get{ return mValue; }
		set{ mValue = characterLimit > 0 && value.Length > characterLimit ? value.Substring(0, characterLimit) : value; }
	}

	public bool isSelected {
		get{ return UICamera.selectedObject == gameObject; }
		set{
			if(value){
				UICamera.selectedObject = gameObject;
			}
			else if(isSelected){
				UICamera.selectedObject = null;
			}
		}
	}

	public void Submit(){
		onSubmit.Invoke();
	}
}

public static class UICamera
{
	public static GameObject selectedObject;

	/// <summary>True while a shown input field is selected.</summary>
	public static bool inputHasFocus {
		get{ return selectedObject != null && selectedObject.activeInHierarchy && selectedObject.GetComponent<UIInput>() != null; }
	}
}

public static class NGUIText
{
	static Regex symbols = new Regex(@"\[(?:[0-9a-fA-F]{6}|[0-9a-fA-F]{8}|-|/?[bisuc]|/?sub|/?sup)\]");

	/// <summary>Removes the colour and style codes: [RRGGBB], [-], [b], [/b] and the like.</summary>
	public static string StripSymbols(string text){
		return text == null ? null : symbols.Replace(text, "");
	}
}

/// <summary>Moves a widget's alpha to a value over the duration.</summary>
public class TweenAlpha : MonoBehaviour
{
	public float value = 1, from, to, duration, elapsed;

	public static TweenAlpha Begin(GameObject go, float duration, float alpha){
		TweenAlpha t = go.GetComponent<TweenAlpha>() ?? go.AddComponent<TweenAlpha>();
		t.from = t.value;
		t.to = alpha;
		t.duration = duration;
		t.elapsed = 0;
		return t;
	}

	void Update(){
		elapsed += Time.deltaTime;
		value = elapsed >= duration ? to : from + (to - from) * elapsed / duration;
	}
}

/// <summary>Moves a transform's scale to a value over the duration.</summary>
public class TweenScale : MonoBehaviour
{
	public Vector3 from, to;
	public float duration, elapsed;

	public static TweenScale Begin(GameObject go, float duration, Vector3 scale){
		TweenScale t = go.GetComponent<TweenScale>() ?? go.AddComponent<TweenScale>();
		t.from = go.transform.localScale;
		t.to = scale;
		t.duration = duration;
		t.elapsed = 0;
		return t;
	}

	void Update(){
		elapsed += Time.deltaTime;
		transform.localScale = elapsed >= duration ? to : from + (to - from) * (elapsed / duration);
	}
}

/// <summary>No language file is loaded, so every key comes back as its own text.</summary>
public static class Localization
{
	public static string language;

	public static string Get(string key){
		return key;
	}
}
