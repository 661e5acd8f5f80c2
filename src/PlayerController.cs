/*
 * Holds the player's weapon and colour. SetPlayerWeapon shows only the matching model, so None
 * hides both.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour
{
	public enum Weapon{ None, Knife, Pistol }
	public Weapon weapon;

	public GameObject knife;
	public GameObject pistol;
	public Color color;

	public void SetPlayerWeapon(Weapon w){
		weapon = w;
		knife.SetActive(w == Weapon.Knife);
		pistol.SetActive(w == Weapon.Pistol);
	}
}
