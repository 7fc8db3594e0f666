/*
 * Steps the player through four prompts in order: a movement key, left click, Q or E, then right
 * click. Each one plays a sound and swaps the visible texture. Shooting is turned off in Awake and
 * back on at the last step, three seconds before the object destroys itself.
 */
using UnityEngine;
using System.Collections;

public class Tutorial : MonoBehaviour {
    public GameObject texture1;
    public GameObject texture2;
    public GameObject texture3;
    public GameObject texture4;
    public GameObject texture5;

    public AudioSource tutSound;

    private int step;
    private PlayerController playerController;

    void Awake () {
        playerController = FindObjectOfType (typeof (PlayerController)) as PlayerController;
        // Needs a PlayerController in the scene; without one FindObjectOfType returns null and
        // this line throws.
        playerController.enableShooting = false;
    }

    void Update () {
        if (step == 0) {
            if (Input.GetKeyDown ("w") || Input.GetKeyDown ("s") || Input.GetKeyDown ("a") || Input.GetKeyDown ("d")) {
                IncreaseStep ();
            }
        }
		
        if (step == 1) {
            if (Input.GetMouseButtonDown (0)) {
                IncreaseStep ();
            }
        }
		
        if (step == 2) {
            if (Input.GetKeyDown ("q") || Input.GetKeyDown ("e")) {
                IncreaseStep ();
            }
        }
		
        if (step == 3) {
            if (Input.GetMouseButtonDown (1)) {
                IncreaseStep ();
            }
        }
    }
	
	void IncreaseStep () {
		tutSound.Play ();
		
		if (step == 0) {
			texture1.SetActive (false);
			texture2.SetActive (true);
		}
		
		if (step == 1) {
			texture2.SetActive (false);
			texture3.SetActive (true);
		}
		
		if (step == 2) {
			texture3.SetActive (false);
			texture4.SetActive (true);
		}
		
		if (step == 3) {
			texture4.SetActive (false);
			texture5.SetActive (true);
            playerController.enableShooting = true;
			StartCoroutine (DestroyThis ());
		}

		// Step is raised after the checks, so each call acts on the current step; once it reaches
		// 4, no branch in Update matches and input is ignored.
		step ++;
	}

    IEnumerator DestroyThis () {
        yield return new WaitForSeconds (3);
        Destroy (gameObject);
    }
}
