/*
 * Marks a pistol pickup by id; SetPosition moves its transform.
 */
using UnityEngine;

public class PickupPistol : MonoBehaviour
{
	public string id;

	public void SetPosition(Vector3 pos){
		transform.position = pos;
	}
}
