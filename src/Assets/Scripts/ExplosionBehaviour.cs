/*
 * Each explosion waits 0.3 seconds after it is created, then kills every hostage and enemy whose
 * collider lies within farAreaEffect units of it.
 */
using UnityEngine;
using System.Collections;

public class ExplosionBehaviour : MonoBehaviour {
	
	private Transform explosive;
	public float farAreaEffect = 5f;
	
	private float explosionDelay = 0.3f;
	
	void Awake() {
		StartCoroutine(Exploderate());
	}
		
	IEnumerator Exploderate() {
		yield return new WaitForSeconds (explosionDelay);
		explosive = this.transform;
		Collider[] colls = Physics.OverlapSphere(explosive.position, farAreaEffect);
		foreach (Collider col in colls) {
			// Anything tagged Hostage or Enemy must carry the matching behaviour, because
			// GetComponent is used without a null check.
			if (col.gameObject.tag == "Hostage") {
				col.gameObject.GetComponent<HostageBehaviour>().TriggerDeath();
			}
			if (col.gameObject.tag == "Enemy") {
				col.gameObject.GetComponent<EnemyBehaviour>().TriggerDeath();
			}
		}
	}
}
