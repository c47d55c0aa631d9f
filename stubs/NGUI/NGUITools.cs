// Stand-in for NGUI's NGUITools: the helpers the game calls (SetActive on a whole hierarchy, the
// global UI sound volume). No rendering.
using System.Collections.Generic;
using UnityEngine;

public static class NGUITools
{
	/// <summary>Volume of NGUI's UI sounds, 0 to 1. The stand-in plays no sound; it only keeps the value.</summary>
	public static float soundVolume = 1f;

	/// <summary>Sets the object and every object below it active or inactive.</summary>
	public static void SetActive(GameObject go, bool state)
	{
		if (go == null) return;
		SetActiveTree(go.transform, state);
	}

	// Children first, then the object itself, so an object that becomes active finds its whole
	// hierarchy already switched on.
	private static void SetActiveTree(Transform t, bool state)
	{
		List<Transform> children = new List<Transform>();
		foreach (Transform child in t) children.Add(child);
		foreach (Transform child in children) SetActiveTree(child, state);
		t.gameObject.SetActive(state);
	}
}
