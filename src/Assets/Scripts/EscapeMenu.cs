/*
 * Shows or hides the menu each time Escape is released; SetInactive hides it and clears the flag.
 */
using UnityEngine;

public class EscapeMenu : MonoBehaviour {
	public GameObject menu;
	public bool isActive;
	
	void Update() {
		if (Input.GetButtonUp("Escape")) {
			isActive = !isActive;
			menu.SetActive(isActive);
		}
	}
	
	public void SetInactive() {
		isActive = false;
		menu.SetActive(false);
	}
}
