/*
 * Moves a linked background opposite to this object, at one tenth of its position, to give a
 * parallax effect.
 */
using UnityEngine;

public class Paralaxing : MonoBehaviour {
	
	private Transform playerTransform;
	private Vector3 backgroundTransformPosition;
	public Transform linkedBackgroundTransform;
	
	// Use this for initialization
	void Awake () {
		playerTransform = this.transform;
		backgroundTransformPosition = linkedBackgroundTransform.position;
	}
	
	// Update is called once per frame
	void Update () {
		// For example, a player at (5, 2) puts the background at (-0.5, -0.2); its z stays at the
		// value read in Awake.
		backgroundTransformPosition.x = -(playerTransform.position.x/10);
		backgroundTransformPosition.y = -(playerTransform.position.y/10);
		linkedBackgroundTransform.position = backgroundTransformPosition;
	}
}
