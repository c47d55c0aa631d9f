using UnityEngine;

namespace AnimationOrTween
{
	/// <summary>
	/// What to do when the target object is disabled when tweening starts or when it finishes
	/// </summary>
	public enum EnableCondition { DoNothing = 0, EnableThenPlay = 1, IgnoreDisabledState = 2 }
}
