using UnityEngine;

public class GraveSystem : MonoBehaviour
{
	// Index into RoundSystem.playerColors of the player who died here.
	public int playerColor;
}
