using UnityEngine;
using System.Text.RegularExpressions;

public static class BadWordSystem
{
	public static string[] words = { "fuck", "shit", "bitch", "asshole", "bastard" };

	/// <summary>
	/// Masks each listed word with asterisks, whatever its case.
	/// </summary>
	public static string Replace(string text){
		for(int i = 0; i < words.Length; i++){
			text = Regex.Replace(text, Regex.Escape(words[i]), new string('*', words[i].Length), RegexOptions.IgnoreCase);
		}
		return text;
	}
}
