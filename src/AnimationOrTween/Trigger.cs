using UnityEngine;

namespace AnimationOrTween
{
	/// <summary>
	/// Members are numbered from 0 in declaration order. Unity serialises enum fields as that
	/// number, so inserting a member shifts saved triggers; add new ones only at the end.
	/// </summary>
	public enum Trigger
{
	/// <summary>
	/// Trigger when the collider gets clicked on.
	/// </summary>

	OnClick,
	
	/// <summary>
	/// Trigger when the cursor hovers over the collider.
	/// </summary>
	
	OnHover,
	
	/// <summary>
	/// Trigger when the collider gets pressed.
	/// </summary>
	
	OnPress,
	
	/// <summary>
	/// Trigger when the cursor starts hovering over the collider.
	/// </summary>
	
	OnHoverTrue,
	
	/// <summary>
	/// Trigger when the cursor stops hovering over the collider.
	/// </summary>

	OnHoverFalse,

	/// <summary>
	/// Trigger when the collider gets pressed down.
	/// </summary>

	OnPressTrue,

	/// <summary>
	/// Trigger when the collider gets released.
	/// </summary>

	OnPressFalse,

	/// <summary>
	/// Trigger when the activation state changes.
	/// </summary>

	OnActivate,

	/// <summary>
	/// Trigger when activated.
	/// </summary>

	OnActivateTrue,

	/// <summary>
	/// Trigger when deactivated.
	/// </summary>

	OnActivateFalse,

	/// <summary>
	/// Trigger when the collider gets double clicked on.
	/// </summary>

	OnDoubleClick,

	/// <summary>
	/// Trigger when the selection state changes.
	/// </summary>

	OnSelect,

	/// <summary>
	/// Trigger when selected.
	/// </summary>

	OnSelectTrue,

	/// <summary>
	/// Trigger when deselected.
	/// </summary>

	OnSelectFalse,
}
}
