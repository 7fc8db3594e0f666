/*
 * Moves a fired bullet through the points that RaycastReflection holds in travelPoints, at speed
 * units per second, killing enemies and hostages and setting off barrels it touches. After the
 * last point it waits 0.5 s, asks GameLogic to judge the level, and destroys itself.
 */
using UnityEngine;
using System.Collections;

public class BulletBehaviour : MonoBehaviour {
	public float speed = 10f;
	
	private int nextPoint;
	private RaycastReflection rayCastReflection;
	private ScoreKeeping scoreKeeping;
	private GameLogic gameLogic;
	
	void Awake() {
		rayCastReflection = FindObjectOfType(typeof(RaycastReflection)) as RaycastReflection;
		scoreKeeping = FindObjectOfType(typeof(ScoreKeeping)) as ScoreKeeping;
		gameLogic = FindObjectOfType(typeof(GameLogic)) as GameLogic;
	}
	
	void Update() {
		// Once the last point is reached, nextPoint equals Count, so the bullet stays still during
		// EndShot's wait.
		if (nextPoint == rayCastReflection.travelPoints.Count) {
			return;
		}
		Vector3 target = (Vector3)rayCastReflection.travelPoints[nextPoint];
		transform.position = Vector3.MoveTowards(transform.position, target, speed * Time.deltaTime);
		if (transform.position == target) {
			nextPoint++;
			if (nextPoint == rayCastReflection.travelPoints.Count) {
				StartCoroutine(EndShot());
			}
		}
	}
	
	void OnTriggerEnter(Collider other) {
		// The isDead test stops an enemy that is already dead from being scored twice.
		if (other.tag == "Enemy" && !other.GetComponent<EnemyBehaviour>().isDead) {
			other.GetComponent<EnemyBehaviour>().TriggerDeath();
			scoreKeeping.IncreaseEnemiesShot();
		}
		if (other.tag == "Hostage") {
			other.GetComponent<HostageBehaviour>().TriggerDeath();
		}
		if (other.tag == "Barrel") {
			other.GetComponent<BarrelBehaviour>().ExplodeBarrel();
		}
	}
	
	// gives a barrel's explosion its 0.3 s before the level is judged
	IEnumerator EndShot() {
		yield return new WaitForSeconds(0.5f);
		gameLogic.CheckWinningConditions();
		Destroy(gameObject);
	}
}
