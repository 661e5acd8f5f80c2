/*
 * Marks a pickup by id; Awake caches the transform that SetPosition moves.
 */
using UnityEngine;

public class PickupItem : MonoBehaviour
{
	public string id;
	public Transform mTransform;

	void Awake(){
		mTransform = transform;
	}

	public void SetPosition(Vector3 pos){
		mTransform.position = pos;
	}
}
