using UnityEngine;

//when a bullet hits the window it breaks the window and plays a sound
public class WindowBreak : MonoBehaviour {
	public ParticleSystem shards;
	public AudioSource glassBreak;
	
	void OnTriggerEnter(Collider trigger) {
		if (trigger.gameObject.tag == "Bullet") {
			glassBreak.Play ();
			shards.Emit (30);
			Destroy (gameObject);
		}
	}
}
