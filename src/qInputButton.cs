/*
 * Turns an on-screen button's press and release events into a named virtual key in qInput,
 * optionally tweening alpha and scale as feedback. isPressed remembers a held press so disabling
 * the object still releases the key.
 */
using UnityEngine;

public class qInputButton : MonoBehaviour {
	public string nameButton;
	
	// Optional tweening
	public bool isTweenAlpha = true;
	public float mTweenAlpha = 0.5f;
	
	public float mTweenAlphaDuration = 0.1f;
	
	public bool isTweenScale = false;
	public Vector3 mTweenScale = Vector3.one * 0.9f;
	public float mTweenScaleDuration = 0.2f;
	
	private bool isPressed = false;
	private bool isShowButton = false;
	
	/// <summary>
	/// Cache button's game object for speed.
	/// </summary>
	
	private GameObject mGameObject;
	
	void Start () 
	{
		mGameObject = gameObject;
	}
	
	void OnEnable () 
	{
			// On the first enable this runs before Start, so mGameObject is still null and the
			// tween is skipped. On later re-enables it restores full alpha.
			if (isTweenAlpha && mGameObject != null) TweenAlpha.Begin(mGameObject, mTweenAlphaDuration, 1);
	}
	
	void OnPress(bool pressed) 
	{
		if (pressed)
		{
			qInput.SetKey(nameButton);
			
			// With the defaults, pressing fades to 0.5 alpha over 0.1 seconds; releasing tweens
			// back to 1 and to unit scale.
			if (isTweenAlpha) TweenAlpha.Begin(mGameObject, mTweenAlphaDuration, mTweenAlpha);
			
			if (isTweenScale) TweenScale.Begin(mGameObject, mTweenScaleDuration, mTweenScale);
		}
		else
		{
			qInput.SetKeyUp(nameButton);
			
			if (isTweenAlpha) TweenAlpha.Begin(mGameObject, mTweenAlphaDuration, 1);
			
			if (isTweenScale) TweenScale.Begin(mGameObject, mTweenScaleDuration, Vector3.one);
		}
		// OnDisable reads this flag to send the matching key-up.
		isPressed = pressed;
	}
	
	/// <summary>
	/// Release the key if the button gets disabled while pressed.
	/// </summary>
	void OnDisable()
	{
		if (isPressed)
		{
			isPressed = false;
			qInput.SetKeyUp(nameButton);
		}
	}
}
