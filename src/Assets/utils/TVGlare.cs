/*
 * Blinks a sprite in an endless loop of two coroutines, hidden for 0.2 seconds and shown for 4,
 * while swapping which of two body objects is visible. ToggleDeadSkin switches the loop to the
 * third and fourth bodies and restarts it at the shown phase.
 */
using UnityEngine;
using System.Collections;

public class TVGlare : MonoBehaviour {
    public GameObject spriteRend;
    public GameObject enemyBody1;
    public GameObject enemyBody2;
    public GameObject enemyBody3;
    public GameObject enemyBody4;

    private bool isEnemyDead;

    void Start () {
        StartCoroutine("TurnOffScreen", 0.2f);
    }

    public void ToggleDeadSkin () {
        isEnemyDead = true;
        // Both loops are started by string name, so stopping them by name ends the current cycle
        // before the restart; otherwise two loops would run at once.
        StopCoroutine ("TurnOffScreen");
        StopCoroutine ("TurnOnScreen");
        enemyBody1.SetActive (false);
        enemyBody2.SetActive (false);
        StartCoroutine ("TurnOnScreen", 4f);
    }
	
	IEnumerator TurnOffScreen (float waitTime) {
		spriteRend.SetActive (false);
		
		if (isEnemyDead) {
			enemyBody3.SetActive (true);
			enemyBody4.SetActive (false);
		}
		else {
			enemyBody1.SetActive (false);
			enemyBody2.SetActive (true);
		}

        yield return new WaitForSeconds (waitTime);
        StartCoroutine ("TurnOnScreen", 4f);
    }
	
	IEnumerator TurnOnScreen (float waitTime2) {
		if (isEnemyDead) {
			enemyBody3.SetActive (false);
			enemyBody4.SetActive (true);
		}
		else {
			enemyBody1.SetActive (true);
			enemyBody2.SetActive (false);
		}
		
		spriteRend.SetActive (true);
		
        yield return new WaitForSeconds (waitTime2);
        StartCoroutine ("TurnOffScreen", 0.2f);
    }
}
