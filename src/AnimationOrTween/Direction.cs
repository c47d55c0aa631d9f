using UnityEngine;

namespace AnimationOrTween
{
	/// <summary>
	/// Which way to animate the tween when trigger activates
	/// </summary>

	public enum Direction
	{
		/// <summary>
		/// The values are -1, 0 and 1, so the sign gives the direction and zero means toggle.
		/// </summary>
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}
}
