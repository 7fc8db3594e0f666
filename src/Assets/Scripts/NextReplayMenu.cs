/*
 * Shows the replay button after any round, and the next button only after a win; DisableMenu hides
 * both.
 */
using UnityEngine;

public class NextReplayMenu : MonoBehaviour {
	public GameObject nextButton;
	public GameObject replayButton;
	
	public void ToggleMenu(bool won = false) {
		if (won) {
			nextButton.SetActive(true);
		}
		replayButton.SetActive(true);
	}
	
	public void DisableMenu() {
		nextButton.SetActive(false);
		replayButton.SetActive(false);
	}
}
