/*
 * Counts enemies shot and turns that count into a score with a bounce multiplier, then shows the
 * breakdown on screen. The count grows through IncreaseEnemiesShot, and CalculateScore sets the
 * multiplier and shows the result. ResetScore hides the breakdown and clears the count and score,
 * but not the multiplier.
 */
using UnityEngine;

public class ScoreKeeping : MonoBehaviour {
	private int numberOfEnemies;
	public float score;
	public float multiplier;
	public bool displayScore;
	public GUIStyle guiyStyle;
	
	public void IncreaseEnemiesShot() {
		numberOfEnemies++;
	}
	
	public void ResetScore() {
		displayScore = false;
		numberOfEnemies = 0;
		score = 0;
	}
	public void CalculateScore(int nBounces) {
		// Fewer bounces score more, from 1.5 for one down to 1.1 for five; any other count keeps
		// the previous multiplier.
		switch (nBounces) {
			case 1:
				multiplier = 1.5f;
				break;
			case 2:
				multiplier = 1.4f;
				break;
			case 3:
				multiplier = 1.3f;
				break;
			case 4:
				multiplier = 1.2f;
				break;
			case 5:
				multiplier = 1.1f;
				break;
		}
		// For example, 3 enemies with 2 bounces give 3 × 200 × 1.4 = 840.
		score = (numberOfEnemies * 200) * multiplier;
		displayScore = true;
	}
	
	void OnGUI () {
		if (!displayScore) {
			return;
		}
		GUI.Label(new Rect(50, 250, 50, 50), "Multiplier: " + multiplier.ToString(), guiyStyle);
		GUI.Label(new Rect(50, 300, 50, 50), "Enemies killed: " + numberOfEnemies.ToString() + " X " + multiplier.ToString(), guiyStyle);
		GUI.Label(new Rect(50, 350, 50, 50), "- - - - - - - - -", guiyStyle);
		GUI.Label(new Rect(50, 400, 50, 50), "Final Score: " + score.ToString(), guiyStyle);
	}
}
