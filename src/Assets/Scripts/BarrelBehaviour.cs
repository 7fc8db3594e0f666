/*
 * Sets off a barrel explosion: plays its sound, starts its animator, marks it as exploding and
 * activates the explosion object.
 */
using UnityEngine;

public class BarrelBehaviour : MonoBehaviour {
	public bool isExploding;
	public GameObject explosion;
	public Animator animator;
	public AudioSource explosionSound; 
	
	public void ExplodeBarrel() {
		Debug.Log ("BOOM!");
		explosionSound.Play();
		animator.enabled = true;
		isExploding = true;
		explosion.SetActive(true);
	}
}
