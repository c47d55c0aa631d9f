// Stand-in for NGUI's UISprite: a sprite picked by name from an atlas (no rendering).
using UnityEngine;

public class UISprite : MonoBehaviour
{
	/// <summary>Name of the sprite in the atlas.</summary>
	public string spriteName;

	/// <summary>The atlas the sprite comes from.</summary>
	public UIAtlas atlas;
}
