/*
 * Adds the given amount to the saved "XP" counter, which grows across calls.
 */
using UnityEngine;

public static class RankSystem
{
	public static void AddXP(int xp){
		PlayerStatistics.Add("XP", xp);
	}
}
