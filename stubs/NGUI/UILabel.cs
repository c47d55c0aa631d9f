// Stand-in for NGUI's UILabel: a text label; it keeps its text (no rendering).
using UnityEngine;

public class UILabel : MonoBehaviour
{
	/// <summary>The label's text.</summary>
	public string text = "";
}
