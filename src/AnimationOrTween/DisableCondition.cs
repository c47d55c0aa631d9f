using UnityEngine;

namespace AnimationOrTween
{
	/// <summary>
	/// Whether game objects will be disabled if they are not used after tweening
	/// </summary>
	public enum DisableCondition { DisableAfterReverse = -1, DoNotDisable = 0, DisableAfterForward = 1 }
}
