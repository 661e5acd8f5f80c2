/*
 * Registers default bindings through qInputSettings, mapping five named actions to keys and four
 * axis names to identically named axes; being static, it needs no instance.
 */
using UnityEngine;

public class qInputSetDefault : MonoBehaviour 
{
	public static void SetDefault()
	{
		qInputSettings.SetKey("Fire", KeyCode.Mouse0);
		qInputSettings.SetKey("Jump", KeyCode.Space);
		qInputSettings.SetKey("ActiveWeapon", KeyCode.F);
		qInputSettings.SetKey("Statistics", KeyCode.Tab);
		qInputSettings.SetKey("Chat", KeyCode.T);
		
		qInputSettings.SetAxis("Horizontal", "Horizontal");
		qInputSettings.SetAxis("Vertical", "Vertical");
		qInputSettings.SetAxis("Mouse X", "Mouse X");
		qInputSettings.SetAxis("Mouse Y", "Mouse Y");
	}
}
