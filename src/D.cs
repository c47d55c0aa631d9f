/*
 * Two thin wrappers that hand an object or a string to Debug.Log.
 */
using UnityEngine;

public class D
{
	public static void P(object o)
	{
		Debug.Log(o);
	}

	public static void I(string s)
	{
		Debug.Log(s);
	}
}
