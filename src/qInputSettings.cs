/*
 * Binds virtual button names to KeyCodes and virtual axis names to Unity input axes, and each
 * frame copies their live state into qInput. While a key is held, qInput.SetKey is called every
 * frame, and the release frame calls qInput.SetKeyUp, which qInput turns into down and up edges.
 * Axis values are copied raw, without smoothing. On Android and iPhone, polling is skipped, so the
 * axes come from other writers such as the joystick.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class qInputSettings : MonoBehaviour 
{
	//
	// Key Input Settings Class
	//
	
	[Serializable]
	public class InputClass
	{
		public string name;
		public KeyCode key;
	}
	
	//
	// Joystick Input Settings Class
	//
	
	[Serializable]
	public class AxesClass
	{
		public string name;
		public string axis;
	}
	
	static qInputSettings instance;
	
	public bool isMobile;
	public List <InputClass> inputs = new List <InputClass>();
	public List <AxesClass> axes = new List <AxesClass>();
	
	void Awake ()
	{
		instance = this;
		DontDestroyOnLoad(gameObject);
		
		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
		{
			isMobile = true;
		}
	}	

	void Update ()
	{
		for(int i = 0 ; i < inputs.Count ; i++)
		{
			if(isMobile == false)
			{
				if(Input.GetKey(inputs[i].key))
				{
					qInput.SetKey(inputs[i].name);
				}
				
				
				if(Input.GetKeyUp(inputs[i].key))
				{
					qInput.SetKeyUp(inputs[i].name);
				}
			}
		}
		
		for(int i = 0 ; i < axes.Count ; i++)
		{
			if(isMobile == false)
			{
				qInput.SetAxis(axes[i].name, Input.GetAxisRaw(axes[i].axis));
			}
		}
	}

	static void CreateObject()
	{
		// Awake runs inside AddComponent and sets instance, so the caller can use it right after.
		if(instance == null)
		{
			GameObject go = new GameObject("qInputSettings");	
			go.AddComponent<qInputSettings>();
		}
	}
	
	int FindKey (string name)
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
	/// Binding a name again replaces its key, so each name has one key.
	/// </summary>
	public static void SetKey (string name, KeyCode key)
	{
		CreateObject();
		
		int i = (instance.FindKey(name));
		
		if(i == -1)
		{
			InputClass input = new InputClass();
			input.key = key;
			input.name = name;
			instance.inputs.Add(input);
		}
		else
		{
			instance.inputs[i].key = key;
		}
		
	}
	
	public static void SetAxis (string name, string axis)
	{
		CreateObject();
		
		int i = (instance.FindAxes(name));
		
		if(i == -1)
		{
			AxesClass input = new AxesClass();
			input.name = name;
			input.axis = axis;
			instance.axes.Add(input);
		}
		else
		{
			instance.axes[i].axis = axis;
		}
	}
}
