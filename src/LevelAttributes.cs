using UnityEngine;

/// <summary>
/// The level's bounds, read by the camera and the scrolling backgrounds.
/// </summary>
public class LevelAttributes : MonoBehaviour
{
	public Rect bounds;

	public static LevelAttributes GetInstance()
	{
		return (LevelAttributes) FindObjectOfType(typeof(LevelAttributes));
	}
}
