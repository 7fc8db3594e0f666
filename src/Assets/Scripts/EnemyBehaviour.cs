/*
 * Kills an enemy: plays its death sound, swaps the alive skin for the dead one and tells the
 * TVGlare object, if the scene has one. It then sets isDead, which GameLogic reads when it checks
 * the win.
 */
using UnityEngine;

public class EnemyBehaviour : MonoBehaviour {
	public AudioSource deathSound;
	public bool isDead;
	public GameObject aliveSkin;
	public GameObject deadSkin;
	private TVGlare tvglare;
	
	void Awake() {
		tvglare = FindObjectOfType(typeof(TVGlare)) as TVGlare;
	}
	
	public void TriggerDeath() {
		deathSound.Play();
		aliveSkin.SetActive(false);
		deadSkin.SetActive(true);
		if (tvglare != null) {
			tvglare.ToggleDeadSkin();
		}
		isDead = true;
		Debug.Log("I DIED!");
	}
}
