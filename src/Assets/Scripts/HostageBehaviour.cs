/*
 * Kills a hostage: plays its death sound, swaps to the dead skin and sets isDead, which makes
 * GameLogic count the level as lost.
 */
using UnityEngine;

public class HostageBehaviour : MonoBehaviour {
	
	public bool isDead;
	public GameObject aliveSkin;
	public GameObject deadSkin;
	public AudioSource deathSound;
	
	public void TriggerDeath() {
		deathSound.Play();
		aliveSkin.SetActive(false);
		deadSkin.SetActive(true);
		isDead = true;
		Debug.Log("Hostage DIED!");
	}
}
