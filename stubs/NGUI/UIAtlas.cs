// Stand-in for NGUI's UIAtlas: an atlas holding the material its sprites are drawn with (no rendering).
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
	/// <summary>The material shared by every sprite of the atlas.</summary>
	public Material spriteMaterial;
}
