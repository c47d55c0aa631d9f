/*
 * Switches a child UISprite between the spriteOn and spriteOff names on each click and stores the
 * chosen name in PlayerPrefs under saveName. OnEnable restores a stored name only when it matches
 * one of the two sprites. The current field holds the state shared by the click, query and set
 * methods.
 */
using UnityEngine;

[ExecuteInEditMode]
public class UIToggleButton : MonoBehaviour {

	public UISprite child;
	public bool isSave = true;
	public string saveName = string.Empty;
	public string spriteOn = string.Empty;
	public string spriteOff = string.Empty;

	protected string current = string.Empty;

	void OnEnable () {

		if (child == null) child = GetComponentInChildren<UISprite>();
		// An empty spriteOn falls back to the child's current sprite name.
		if (string.IsNullOrEmpty(spriteOn)) spriteOn = child.spriteName;

		current = PlayerPrefs.GetString(saveName, string.Empty);
			
		if (current == spriteOn || current == spriteOff) {
			child.spriteName = current;
		}

	}

	void OnClick () {

		// Any value other than spriteOff, including the empty value before the first toggle,
		// switches to spriteOff.
		if (current == spriteOff) {
			current = spriteOn;
		} else {
			current = spriteOff;
		}

		child.spriteName = current;
		if(isSave)
			PlayerPrefs.SetString(saveName, current);
	}

	public  bool isToggleOn(){
		return current == spriteOn;
	}

	public void SetToggleOnOff(bool isOn){
		if (isOn){
			current = spriteOn;
		}else{
			current = spriteOff;
		}
		
		child.spriteName = current;
		// Saves even when isSave is false.
		PlayerPrefs.SetString(saveName, current);
	}
}
