/*
 * Keeps named virtual buttons and axes that other code writes through static setters and reads
 * through static getters, creating one persistent host object on first use. Each frame, Update
 * turns the held state of every button into one-frame down and up edges by comparing it with the
 * state it saw the frame before. Entries are found by a linear name search, and a setter adds one
 * only when no entry has that name, so names stay unique. Unknown names read as false or 0.
 */
using System.Collections.Generic;
using UnityEngine;

public class qInput : MonoBehaviour 
{	
	[System.Serializable]
	public class InputClass
	{
		public string name;
		public bool pressDown;
		public bool pressed;
		public bool pressing;
		public bool pressUp;
	}
	
	[System.Serializable]
	public class AxesClass
	{
		public string name;
		public float value;
	}
	
	/// <summary>
	/// Set once the host is created and never cleared, so the host is built at most once per run.
	/// </summary>
	static bool isCreateObject;
	
	List <AxesClass> axes = new List <AxesClass>();
	
	List <InputClass> inputs = new List <InputClass>();
	
	static qInput instance;
	
	void Awake ()
	{
		// AddComponent in CreateObject runs Awake at once, so instance is set before the setter
		// that caused creation uses it.
		instance = this;
		DontDestroyOnLoad(gameObject);
	}
	
	void Update () 
	{
		for(int i = 0 ; i < inputs.Count ; i++)
		{
			// Edge flags last until the next Update clears them here. Trace: SetKey makes pressed
			// true, and this pass sets pressing and pressDown. Next frame pressDown drops. After
			// SetKeyUp makes pressed false, pressing drops and pressUp is raised for one frame.
			inputs[i].pressDown = false;
			inputs[i].pressUp = false;
			
			if(inputs[i].pressed)
			{
				if(inputs[i].pressing == false)
				{
					inputs[i].pressing = true;
					inputs[i].pressDown = true;
				}
			}
			else
			{
				if(inputs[i].pressing)
				{
					inputs[i].pressing = false;
					inputs[i].pressUp = true;
				}
			}
		}
	}
	
	//=================================
	// Static
	//=================================
	
	static void CreateObject()
	{
		if(!isCreateObject)
		{
			
			GameObject go = new GameObject("qInput");	
			go.AddComponent<qInput>();
			
			isCreateObject = true;
			
			if(Application.platform != RuntimePlatform.Android)
			{
				// Not run on Android.
				qInputSetDefault.SetDefault();	
			}
		}
	}
	
	int FindInput (string name)
	{
		for(int i = 0 ; i < inputs.Count ; i++)
		{
			if(inputs[i].name == name)
			{
				return i;	
			}
		}
		
		return -1;
	}
	
	int FindAxes (string name)
	{
		for(int i = 0 ; i < axes.Count ; i++)
		{
			if(axes[i].name == name)
			{
				return i;	
			}
		}
		
		return -1;	
	}
	
	/// <summary>
	/// Raises only the down edge and leaves pressed untouched, so GetKey stays false unless SetKey
	/// is also called.
	/// </summary>
	public static void SetKeyDown (string name)
	{
		CreateObject();
		
		int i = (instance.FindInput(name));
		
		if(i == -1)
		{
			InputClass input = new InputClass();
			input.name = name;
			input.pressDown = true;
			instance.inputs.Add(input);
		}
		else
		{
			instance.inputs[i].pressDown = true;
		}
	}
	
	public static void SetKey (string name)
	{
		CreateObject();
		
		int i = (instance.FindInput(name));
		
		if(i == -1)
		{
			InputClass input = new InputClass();
			input.name = name;
			input.pressed = true;
			instance.inputs.Add(input);
		}
		else
		{
			instance.inputs[i].pressed = true;
		}
	}
	
	/// <summary>
	/// For an existing entry, only the held state is cleared, and Update raises pressUp on its next
	/// pass; a new entry gets pressUp directly.
	/// </summary>
	public static void SetKeyUp (string name)
	{
		CreateObject();
		
		int i = (instance.FindInput(name));
		
		if(i == -1)
		{
			InputClass input = new InputClass();
			input.name = name;
			input.pressUp = true;
			instance.inputs.Add(input);
		}
		else
		{
			instance.inputs[i].pressed = false;
		}
	}
	
	public static void SetAxis (string name, float value)
	{
		CreateObject();
		
		int i = (instance.FindAxes(name));
			
		if(i == -1)
		{
			AxesClass input = new AxesClass();
			input.name = name;
			input.value = value;
			instance.axes.Add(input);
		}
		else
		{
			instance.axes[i].value = value;
		}
	}
	
	public static bool GetKeyDown (string name)
	{
		CreateObject();
		
		int i = (instance.FindInput(name));
		
		if(i != -1)
		{
			return instance.inputs[i].pressDown;	
		}
			
		return false;
	}
	
	public static bool GetKey (string name)
	{
		CreateObject();
		
		int i = (instance.FindInput(name));
		
		if(i != -1)
		{
			return instance.inputs[i].pressed;	
		}
			
		return false;
	}
	
	public static bool GetKeyUp (string name)
	{
		CreateObject();
		
		int i = (instance.FindInput(name));
		
		if(i != -1)
		{
			return instance.inputs[i].pressUp;	
		}
			
		return false;
	}
	
	public static float GetAxis (string name)
	{
		CreateObject();
		
		int i = (instance.FindAxes(name));
		
		if(i != -1)
		{
			return instance.axes[i].value;	
		}
			
		return 0;
	}
}
