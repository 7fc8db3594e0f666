/*
 * Draws the aiming line from the player's up direction, bouncing off objects tagged Wall, and lets
 * Q and E change the bounce count. Update redraws the preview each frame until a shot is fired.
 * CalculateShot then records the bounce points in travelPoints, spawns the bullet and hides the
 * line. OnGUI draws the key icons and the current count, unless the escape menu is open.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof (LineRenderer))]
public class RaycastReflection : MonoBehaviour {
	public int nReflections = 2;
	public GUIStyle fuckingStyle;
	public AudioSource buttonPress;
	public GameObject bullet;
	public Texture qButton;
	public Texture qButtonPressed;
	public Texture eButton;
	public Texture eButtonPressed;
	private Transform goTransform;
	private LineRenderer lineRenderer;
	private Ray ray;
	private RaycastHit hit;
	private Vector3 inDirection;
	private int nPoints;
	private bool isShooting = false;
	private bool qPressed = false;
	private bool ePressed = false;
	private PlayerController playerController;
	bool lastHit = false;
	public ArrayList enemies = new ArrayList();
	public ArrayList travelPoints = new ArrayList();
	ScoreKeeping scoreKeeping;
	EscapeMenu escapeMenu;
	
	
	void Awake() {
		goTransform = GetComponent<Transform>();
		lineRenderer = GetComponent<LineRenderer>();
		playerController = GetComponent<PlayerController>();
		scoreKeeping = FindObjectOfType(typeof(ScoreKeeping)) as ScoreKeeping;
		escapeMenu = FindObjectOfType(typeof(EscapeMenu)) as EscapeMenu;
	}
	
	void Update () {
		if (!isShooting) {
			CalculateReflections();
			EditNumberOfBounces();
		}
		// nReflections plus 2 vertices cover the start point and up to nReflections plus one wall
		// hits; with 2 bounces, vertices 0 to 3 are used.
		lineRenderer.SetVertexCount(nReflections + 2);
	}
	
	void EditNumberOfBounces () {
		// Keys move the count between 0 and 5, but CalculateReflections raises 0 back to 1 on the
		// next frame.
		if (Input.GetButtonUp("LessBounces") && nReflections > 0) {
			nReflections--;
		}
		if (Input.GetButtonUp("MoreBounces") && nReflections < 5) {
			nReflections++;	
		}
	}	
	
	void CalculateReflections (bool savePoints = false) {
		// With its own value as the upper bound, this clamp only enforces a minimum of 1.
		nReflections = Mathf.Clamp(nReflections, 1, nReflections);
		ray = new Ray (goTransform.position, goTransform.up);
		nPoints = nReflections;
		lineRenderer.SetVertexCount(nPoints);
		lineRenderer.SetPosition(0, new Vector3(goTransform.position.x+0.15f,goTransform.position.y, goTransform.position.z));
		// The loop runs nReflections plus one times, one raycast per segment; for example, 2
		// bounces make three casts.
		for(int i = 0; i <= nReflections; i++) {
			if (Physics.Raycast (ray.origin,ray.direction, out hit, Mathf.Infinity)) {
				// A hit on OuterWall hides the line and blocks firing in PlayerController; any
				// other hit shows the line again, but only while aiming.
				if (hit.transform.tag == "OuterWall") {
					lineRenderer.enabled = false;
					playerController.isAimingOutsideLevel = true;
				} else {
					if (playerController.isAiming) {
						playerController.isAimingOutsideLevel = false;
						lineRenderer.enabled = true;
					}
				}
			}
			// The first segment reflects the ray's own direction, and later segments reflect the
			// stored inDirection.
			if (i == 0) {
				lastHit = false;
				if (Physics.Raycast (ray.origin,ray.direction, out hit, Mathf.Infinity) && hit.transform.tag == "Wall") {
					if (savePoints) {
						travelPoints.Add (hit.point);
					}
					inDirection = Vector3.Reflect(ray.direction, hit.normal);
					ray = new Ray(hit.point, inDirection);
					// With one bounce, nPoints starts at 1, so one vertex is added before vertex 1
					// is written.
					if (nReflections == 1) {
						lineRenderer.SetVertexCount(nPoints += 1);
					}
					lineRenderer.SetPosition (i+1, hit.point);
				}
			} else {
				if (!lastHit) {
					if (Physics.Raycast(ray.origin,ray.direction, out hit, Mathf.Infinity) && hit.transform.tag == "Wall") {
						if (savePoints) {
							travelPoints.Add(hit.point);
						}
						// A hit exactly at the world origin is skipped and adds no vertex.
						if (hit.point != Vector3.zero) {
							inDirection = Vector3.Reflect(inDirection, hit.normal);
							ray = new Ray(hit.point, inDirection);
							lineRenderer.SetVertexCount(nPoints += 1);
							lineRenderer.SetPosition(i+1, hit.point);
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// The path is recomputed with savePoints so travelPoints holds the bounce points. SpawnBullet
	/// runs before isShooting is set, since it spawns only while that flag is false.
	/// </summary>
	public void CalculateShot() {
		CalculateReflections(true);
		SpawnBullet();
		isShooting = true;
		lineRenderer.enabled = false;
	}
	
	void SpawnBullet() {
		if (!isShooting) {
			Instantiate(bullet, new Vector3(goTransform.position.x+0.15f,goTransform.position.y, goTransform.position.z), Quaternion.identity);
		}
	}
	
	void OnGUI() {
		if (escapeMenu != null) {
			if (escapeMenu.isActive) {
				return;
			}
		}
		// Button down and up set the pressed state of the Q and E icons, and each release plays
		// the click sound.
		if (Input.GetButtonDown("LessBounces")) {
			qPressed = true;
		}
		if (Input.GetButtonUp("LessBounces")) {
			buttonPress.Play();
			qPressed = false;
		}
		if (Input.GetButtonDown("MoreBounces")) {
			ePressed = true;
		}
		if (Input.GetButtonUp("MoreBounces")) {
			buttonPress.Play ();
			ePressed = false;
		}
		if (qPressed) {
			GUI.DrawTexture(new Rect(30, Screen.height-100, 45, 49), qButtonPressed);
		} else {
			GUI.DrawTexture(new Rect(30, Screen.height-100, 45, 49), qButton);
		}
		if (ePressed) {
			GUI.DrawTexture(new Rect(140, Screen.height-100, 45, 49), eButtonPressed);
		} else {
			GUI.DrawTexture(new Rect(140, Screen.height-100, 45, 49), eButton);
		}
		GUI.Label (new Rect (83, Screen.height-110, 30, 30), nReflections.ToString(), fuckingStyle);
	}
}
