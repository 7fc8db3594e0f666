/*
 * Keeps the level flow, survives scene loads and hides the system cursor so it can draw its own
 * crosshair. CheckWinningConditions sets lostLevel if any enemy lives or any hostage is dead.
 * Otherwise it marks the win, shows the next button, plays the banner and a voice clip, and scores
 * the shot by the current bounce count.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameLogic : MonoBehaviour {
	public AudioSource[] voiceClips;
	public GameObject missionAccomp;
	
	/// Cursor management
	public Texture winTexture;
	public Texture crossHairCursor;
	private int cursorSizeX = 32; 
	private int cursorSizeY = 32;
	
	
	
	/// <summary>
	/// The order of this list sets the level order; LoadNextLevel loads the entry after the current
	/// scene's name.
	/// </summary>
	private List<string> levelList = new List<string> {
		"Level_01",
		"Level_02",
		"Level_03",
		"Level_04",
		"Level_05",
		"Level_06",
		"Credits"
	};
	private EnemyBehaviour[] enemyList;
	private HostageBehaviour[] hostageList;
	private bool mainMenu = true;
	public bool lostLevel;
	public bool wonLevel;
	private NextReplayMenu nextReplayMenu;
	private ScoreKeeping scoreKeeping;
	private RaycastReflection raycastreflection;
	
	void Awake() {
		scoreKeeping = FindObjectOfType(typeof(ScoreKeeping)) as ScoreKeeping;
		nextReplayMenu = FindObjectOfType(typeof(NextReplayMenu)) as NextReplayMenu;
		DontDestroyOnLoad (transform.gameObject);
		Screen.showCursor = false;
	}

	
	public void CheckWinningConditions() {
		enemyList = FindObjectsOfType(typeof(EnemyBehaviour)) as EnemyBehaviour[];
		hostageList = FindObjectsOfType(typeof(HostageBehaviour)) as HostageBehaviour[];
		foreach (EnemyBehaviour _enemy in enemyList) {
			if (!_enemy.isDead) {
				LoseRound();
				Debug.Log("you lost the level");
			}
		}
		foreach (HostageBehaviour _hostage in hostageList) {
			if (_hostage.isDead) {
				LoseRound();
				Debug.Log("you lost the level");
			}
		}
		// lostLevel is only set here and cleared by the restart button, so a loss from an earlier
		// check still blocks the win.
		if (!lostLevel) {
			wonLevel = true;
			nextReplayMenu.ToggleMenu(true);
			MissionAccomplishedAnim();
			raycastreflection = FindObjectOfType(typeof(RaycastReflection)) as RaycastReflection;
			scoreKeeping.CalculateScore(raycastreflection.nReflections);
			Debug.Log(scoreKeeping.score);
			// FloorToInt of a value in 0 to 9.9 gives an index from 0 to 9, so the array needs at
			// least ten clips.
			voiceClips[Mathf.FloorToInt(Random.Range(0f, 9.9f))].Play();
			Debug.Log("You won the level!");
		}
	}
	
	void Update() {
		if (Input.GetButtonUp("Escape")) {
			mainMenu = !mainMenu;
		}
	}
	
	public void LoseRound() {
		lostLevel = true;
		nextReplayMenu.ToggleMenu(false);
	}
	
	void OnGUI () {
		///cursor menagement
		DrawCursorIcon();
		if (wonLevel) {
			GUI.DrawTexture(new Rect(20, 50, 778, 211), winTexture);
		}
		
	}
	
	void MissionAccomplishedAnim() {
		Instantiate(missionAccomp, new Vector3(7f,0,0), Quaternion.identity);
	}
	
	public void LoadNextLevel() {
		wonLevel = false;
		int levelIndex = levelList.IndexOf(Application.loadedLevelName);
		Application.LoadLevel(levelList[levelIndex+1]);
	}
	
	void DrawCursorIcon() {
			// GUI coordinates run top-down while mouse coordinates run bottom-up, hence
			// Screen.height minus y; half the cursor size is taken off so the texture is centred
			// on the pointer.
			GUI.DrawTexture(new Rect(Input.mousePosition.x - cursorSizeX / 2, Screen.height - Input.mousePosition.y - cursorSizeY / 2, cursorSizeX, cursorSizeY), crossHairCursor);
	}
}
