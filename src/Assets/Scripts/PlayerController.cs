/*
 * Handles the player's input as two modes. While free, the player walks and rotates toward the
 * cursor, and a left-click release locks aim and shows the bullet path. While aiming, a left-click
 * release fires, and a right-click release unlocks aim if no shot is under way. Firing swaps the
 * music, freezes every EnemyAI found at Awake and asks RaycastReflection to compute the shot. The
 * isAimingOutsideLevel flag that blocks firing is written by RaycastReflection.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour {
	public AudioSource gunFire;
	public AudioSource gunLock;
	public AudioSource gunUnlock;
	public AudioSource footsteps;
	public AudioSource theme1;
	public AudioSource theme2;
	private CharacterController playerChar;
	public bool isAiming = false;
	bool isShooting = false;
	LineRenderer bulletPath;
	RaycastHit2D hit;
	int numberOfPoints;
	Ray2D ray;
	Vector3 newDirection;
	Vector3 mousePosition;
	public bool enableShooting = true;
	float speed = 2f;
	Vector3 oldPos;
	RaycastReflection rayCastReflection;
	protected Animator animator;
	
	/// GUI stuff
	public GameObject standing;
	public GameObject locked;
	
	private EnemyAI[] listOfEnemies;
	
	private EscapeMenu escapeMenu;
	
	// Use this for initialization
	void Awake() {
		listOfEnemies = FindObjectsOfType(typeof(EnemyAI)) as EnemyAI[];
		rayCastReflection = FindObjectOfType(typeof(RaycastReflection)) as RaycastReflection;
		escapeMenu = FindObjectOfType(typeof(EscapeMenu)) as EscapeMenu;
	}
	
	void Start () {
		animator = GetComponent<Animator>();
		oldPos = transform.position;
		playerChar = GetComponent<CharacterController>();
		bulletPath = GetComponent<LineRenderer>();
		bulletPath.enabled = false;
	}
	
	// Update is called once per frame
	void Update () {
		// Once a shot is fired, the facing freezes so the computed path stays fixed.
		if (!isShooting) {
			TurnTowardsCursor();
		}
		IsTheDudeMoving();
		if (!isAiming) {
			Movement();
			if (Input.GetMouseButtonUp(0)) {
				gunLock.Play();
				isAiming = true;
				locked.SetActive(true);
				standing.SetActive(false);
				bulletPath.enabled = true;
			}
		} else {
			// All four conditions plus an inactive escape menu are needed, so a click on the
			// escape menu or at the outer wall fires nothing.
			if (Input.GetMouseButtonUp(0) && !isShooting && enableShooting && !isAimingOutsideLevel) {
				if (escapeMenu != null) {
					if (escapeMenu.isActive) {
						return;
					}
				}
				theme1.Stop();
				gunFire.Play();
				theme2.Play();
				isShooting = true;
				StopAllEnemies();
				rayCastReflection.CalculateShot();
			}
			if (Input.GetMouseButtonUp(1) && !isShooting) {
				gunUnlock.Play();
				isAiming = false;
				bulletPath.enabled = false;
				locked.SetActive(false);
				standing.SetActive(true);
			}
		}
		
	}
	
	void Movement() {
		// Axis values up to 1 times speed 2 give at most 2 units per second, scaled by frame time.
		Vector3 velocity = new Vector3(Input.GetAxis("Horizontal") * Time.deltaTime * speed, Input.GetAxis("Vertical") * Time.deltaTime * speed, 0);
		playerChar.Move(velocity);
		if (Input.GetAxis("Horizontal") != 0 || Input.GetAxis("Vertical") != 0) {
			animator.SetBool("isWalking", true);
		} else {
			animator.SetBool("isWalking", false);
		}
	}
	public bool isAimingOutsideLevel = false;
	
	void TurnTowardsCursor() {
		// Input.mousePosition.z is 0, so subtracting the camera's z gives its distance to the z =
		// 0 plane, and the cursor is projected onto that plane.
		mousePosition = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, Input.mousePosition.z - Camera.main.transform.position.z));
		// Atan2 gives the angle from the +x axis, and minus 90 turns the object's up vector toward
		// the cursor; a cursor straight to the right gives -90 degrees.
		transform.eulerAngles = new Vector3(0, 0, Mathf.Atan2((mousePosition.y) - transform.position.y, (mousePosition.x) - transform.position.x) * Mathf.Rad2Deg - 90);
	}
	
	void IsTheDudeMoving() {
		Vector3 deltaPos = transform.position - oldPos;
		oldPos = transform.position;
		// A move of more than 0.001 units since the last frame counts as walking; footsteps
		// restart only if not already playing.
		if (deltaPos.magnitude > 0.001) {
			if (!footsteps.isPlaying) {
				footsteps.Play();
			}
		} else {
			footsteps.Stop();
		}
	}
	
	void StopAllEnemies() {
		foreach (EnemyAI _enemy in listOfEnemies) {
			_enemy.DisableMovement();
		}
	}
}
