/*
 * Walks an enemy from waypoint to waypoint at speed units per second, looping back to the first
 * after the last, until DisableMovement stops it for good.
 */
using UnityEngine;

public class EnemyAI : MonoBehaviour {
	public Transform[] wayPoints;
	public float speed = 1f;
	
	private int currentWayPoint;
	private bool canMove = true;
	
	void Update() {
		if (!canMove) {
			return;
		}
		transform.position = Vector3.MoveTowards(transform.position, wayPoints[currentWayPoint].position, speed * Time.deltaTime);
		if (transform.position == wayPoints[currentWayPoint].position) {
			currentWayPoint = (currentWayPoint + 1) % wayPoints.Length;
		}
	}
	
	public void DisableMovement() {
		canMove = false;
	}
}
