/*
 * Drives an on-screen virtual joystick from touches, or from the left mouse button when simulating
 * in the editor, and publishes its offset as the "Horizontal" and "Vertical" axes through
 * qInput.SetAxis. A press inside the motion area places the base (Joy) and shows both visuals.
 * Dragging moves the knob (Stick), clamped to MaxDistance from the base, and the offset scaled by
 * PositionMultiplier becomes the axis value. Releasing, disabling the component or calling
 * SetActive(false) hides the visuals and writes zero to both axes.
 */
using System;
using UnityEngine;

public class qInputJoystick : MonoBehaviour {
	
	//======================
	// Mobile Input
	//======================
		
	public Camera NGUICamera;
	
	public bool SimulateTouch = false;
	public Vector2 JoystickValue;
	public GameObject Joy;
	public GameObject Stick;
	bool Moved;
	
	public Rect JoystickMotionArea;
	
	public float MaxDistance = 0.3f;
	/// <summary>
	/// Recomputed in Start as 1 / MaxDistance, so a knob at full reach gives magnitude 1; with 0.3
	/// this is about 3.33, and a knob 0.3 units right gives Horizontal 1.
	/// </summary>
	float PositionMultiplier = 3.33f;
	
	static qInputJoystick instance;
		
	
	void Start ()
	{
		instance = this;
		
		PositionMultiplier = 1f / MaxDistance;
		// Lower-left quarter of the screen in pixels, since screen coordinates start at the bottom
		// left.
		JoystickMotionArea = new Rect(0, 0, Screen.width / 2, Screen.height / 2);
		
		// Mouse simulation is only kept in the Windows and macOS editors.
		if(Application.platform != RuntimePlatform.WindowsEditor && Application.platform != RuntimePlatform.OSXEditor)
		{
			SimulateTouch = false;
		}
		
		OnFade(false);
	}
	
	void OnDisable ()
	{
		OnFade(false);
		Moved = false;
		MoveId = -1;
		
		JoystickValue = Vector2.zero;
			
		qInput.SetAxis("Horizontal", JoystickValue.x);
		qInput.SetAxis("Vertical", JoystickValue.y);
	}
	
	/// <summary>
	/// Finger id of the touch that owns the joystick, or -1 when none does.
	/// </summary>
	int MoveId = -1;
	bool _active = true;
	
	void Update ()
	{
		if(_active == false)
			return;
		
		if (SimulateTouch)
		{
			InputMouse();
		}
		else
		{
			InputTouch();
		}
	}
	
	void OnFade (bool active)
	{		
		Joy.SetActive(active);
		Stick.SetActive(active);
	}

	
	void InputTouch ()
	{
		InputDynamicJoystick();
	}
	
	void InputDynamicJoystick()
	{				
		
		var touchCount = Input.touchCount;
		
		for (int i = 0 ; i < touchCount ; i++)
		{
			Touch touch = Input.GetTouch(i);
			
			
			if(touch.phase == TouchPhase.Began && JoystickMotionArea.Contains(touch.position))
			{
				// Any new touch that begins in the area takes over the joystick, even while
				// another finger owns it.
				MoveId = touch.fingerId;
				
				if(Moved == false)
				{
					Moved = true;
				}
				
				Vector2 position = touch.position;
				
				// Pixel position becomes viewport coordinates in 0..1, which ViewportToWorldPoint
				// on NGUICamera expects.
				position.x = Mathf.Clamp01(position.x / Screen.width);
				position.y = Mathf.Clamp01(position.y / Screen.height);
				
				Joy.transform.position = NGUICamera.ViewportToWorldPoint(position);
				Stick.transform.position = NGUICamera.ViewportToWorldPoint(position);
				
				OnFade(true);
				
			}
			
			// A Began touch writes no axis value; the axes update from the next Moved or
			// Stationary frame.
			if (touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary)
			{
				if(MoveId == touch.fingerId)
				{
					Vector3 position = touch.position;
					position.x = Mathf.Clamp01(position.x / Screen.width);
					position.y = Mathf.Clamp01(position.y / Screen.height);
					
					Stick.transform.position = NGUICamera.ViewportToWorldPoint(position);
					
					Stick.transform.position = Clamp(Joy.transform.position, Stick.transform.position);
						
					// Assigning the Vector3 offset to a Vector2 keeps only x and y.
					JoystickValue = (Stick.transform.position - Joy.transform.position) * PositionMultiplier;
					
					qInput.SetAxis("Horizontal", JoystickValue.x);
					qInput.SetAxis("Vertical", JoystickValue.y);
					
				}
			}
			
			if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
			{
				if(MoveId == touch.fingerId)						
				{
					Moved = false;
					
					JoystickValue = Vector2.zero;
					MoveId = -1;
					
					OnFade(false);
					
					qInput.SetAxis("Horizontal", JoystickValue.x);
					qInput.SetAxis("Vertical", JoystickValue.y);
				}
			}
		}
	}
	
	void InputMouse ()
	{
		if(JoystickMotionArea.Contains(Input.mousePosition) && Input.GetMouseButtonDown(0))
		{
			if(Moved == false)
			{
				Moved = true;
			}
			
			Vector3 position = Input.mousePosition;
			
			position.x = Mathf.Clamp01(position.x / Screen.width);
			position.y = Mathf.Clamp01(position.y / Screen.height);
			
			Joy.transform.position = NGUICamera.ViewportToWorldPoint(position);
			
			OnFade(true);
		}
		
		// On the press frame both blocks run, so the knob is placed under the cursor at once.
		if (Moved && Input.GetMouseButton(0))
		{	
			Vector3 position = Input.mousePosition;
			
			position.x = Mathf.Clamp01(position.x / Screen.width);
			position.y = Mathf.Clamp01(position.y / Screen.height);
			
			Stick.transform.position = NGUICamera.ViewportToWorldPoint(position);
			
			Stick.transform.position = Clamp(Joy.transform.position, Stick.transform.position);
			
			JoystickValue = (Stick.transform.position - Joy.transform.position) * PositionMultiplier;
			
			qInput.SetAxis("Horizontal", JoystickValue.x);
			qInput.SetAxis("Vertical", JoystickValue.y);
		}
		
		// Release resets the axes whether or not the press started inside the area.
		if (Input.GetMouseButtonUp(0))
		{
			Moved = false;
			
			JoystickValue = Vector2.zero;
			
			OnFade(false);
			
			qInput.SetAxis("Horizontal", JoystickValue.x);
			qInput.SetAxis("Vertical", JoystickValue.y);
		}
	}
	
	/// <summary>
	/// Returns y, pulled back along the line from p to distance MaxDistance when it lies farther.
	/// Example: p at the origin, y at (0.6,0,0) and MaxDistance 0.3 give (0.3,0,0).
	/// </summary>
	Vector3 Clamp (Vector3 p, Vector3 y)
	{	
		if(Vector3.Distance(p, y) > MaxDistance)
		{
			Vector3 n = (y - p);
			n.Normalize();
			
			return (n * MaxDistance) + p;
		}
		else
		{
			return y;
		}
	}
	
	/// <summary>
	/// Needs an instance that has run Start. Turning off resets and hides through OnDisable, and
	/// Update then returns early; turning on only resumes polling.
	/// </summary>
	public static void SetActive (bool a)
	{
		instance._active = a;
		
		if(instance._active == false)
		{		
			instance.OnDisable();
		}
	}
}
