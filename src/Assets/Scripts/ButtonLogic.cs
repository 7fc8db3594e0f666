/*
 * Drives the menu buttons. The mouse callbacks swap the idle, hover and pressed child objects so
 * they show the button's state, and releasing the mouse runs the action chosen by buttonType.
 * Restart and next also clear the persistent GameLogic's round flags, hide the next and replay
 * menu and reset the score. Together these three steps let a fresh round start clean.
 */
using UnityEngine;

public class ButtonLogic : MonoBehaviour {
	
	public enum ButtonTypes {
		start,
		quit,
		continueButton,
		restart,
		quitToMainMenu,
		fullscreen,
		next
	}
	public AudioSource buttonSound;
	public GameObject buttonIdle;
	public GameObject buttonHover;
	public GameObject buttonPressed;
	public ButtonTypes buttonType; 
	
	private EscapeMenu escapeMenu;
	private GameLogic gameLogic;
	private bool fullscreen;
	private NextReplayMenu nextReplayMenu;
	private ScoreKeeping scoreKeeping;

	/// <summary>
	/// The menu and score objects are cached once here, while EscapeMenu and GameLogic are looked
	/// up at click time.
	/// </summary>
	void Awake() {
		nextReplayMenu = FindObjectOfType(typeof(NextReplayMenu)) as NextReplayMenu;
		scoreKeeping = FindObjectOfType(typeof(ScoreKeeping)) as ScoreKeeping;
	}
	
	void OnMouseEnter() {
		buttonSound.Play();
		buttonHover.SetActive(true);
	}
	
	void OnMouseExit() {
		buttonHover.SetActive(false);
	}
	void OnMouseDown() {
		buttonSound.Play();
		buttonIdle.SetActive(false);
		buttonPressed.SetActive(true);
	}
	void OnMouseUp() {
		buttonIdle.SetActive(true);
		buttonPressed.SetActive(false);
		switch (buttonType) {
			case ButtonTypes.start:
				Application.LoadLevel("Level_01");
				break;
			
			// Continue and quitToMainMenu expect an EscapeMenu in the scene; only restart checks
			// for null.
			case ButtonTypes.continueButton:
				escapeMenu = FindObjectOfType(typeof(EscapeMenu)) as EscapeMenu;
				escapeMenu.SetInactive();
				break;
			
			case ButtonTypes.restart:
				escapeMenu = FindObjectOfType(typeof(EscapeMenu)) as EscapeMenu;
				if (escapeMenu != null) {
					escapeMenu.SetInactive();
				}
				gameLogic = FindObjectOfType(typeof(GameLogic)) as GameLogic;
				// GameLogic survives scene loads, so its won and lost flags must be cleared here
				// or the reloaded level would start already decided.
				gameLogic.lostLevel = false;
				gameLogic.wonLevel = false;
				nextReplayMenu.DisableMenu();
				scoreKeeping.ResetScore();
				Application.LoadLevel(Application.loadedLevelName);
				break;
			
			case ButtonTypes.quitToMainMenu:
				escapeMenu = FindObjectOfType(typeof(EscapeMenu)) as EscapeMenu;
				escapeMenu.SetInactive();
				Application.LoadLevel("Main");
				break;
			case ButtonTypes.quit:
				Application.Quit();
				break;
			
			// The flag is per button instance and starts false, so the first click always switches
			// to fullscreen, whatever the current screen mode.
			case ButtonTypes.fullscreen:
				fullscreen = !fullscreen;
				Screen.fullScreen = fullscreen;
				break;
			
			case ButtonTypes.next:
				gameLogic = FindObjectOfType(typeof(GameLogic)) as GameLogic;
				gameLogic.LoadNextLevel();
				nextReplayMenu.DisableMenu();
				scoreKeeping.ResetScore();
				break;
		}
	}
}
