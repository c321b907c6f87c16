/*
 * Returns its input unchanged; Get passes every found value through it.
 */
using UnityEngine;

public class Translater : MonoBehaviour
{
	public static string Translate(string text)
	{
		return text;
	}
}
