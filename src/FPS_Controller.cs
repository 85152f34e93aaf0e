using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FPS_Controller : MonoBehaviour {

	public AudioClip[] steps;
	float stepCountH;
	float stepCountV;
	public float stepLimit;
	AudioSource aS;

	Vector2 mouseLook;
	Vector2 smoothV;
	public float sensitivity;

	float rotX, rotY;

	public bool inputAllowed;

	public float playerSpeed;
	float defaultPlayerSpeed;

    GameObject player;

	Rigidbody playerRB;
	public float jumpHeight;

	bool sprinting;

	public GameObject camTarget;

	// Start is called before the first frame update
	void Start() {
		//no forced view target at the start
		camTarget = null;
		//allowing the player input
		inputAllowed = true;
		//locking the cursor to the player's point of view
		Cursor.lockState = CursorLockMode.Locked;
		//player is the parent
		player = gameObject.transform.parent.gameObject;
		aS = player.GetComponent<AudioSource>();
		//hiding the player's mesh
		player.GetComponent<MeshRenderer>().enabled = false;

		playerRB = player.GetComponent<Rigidbody>();

		// Captured from the inspector value; releasing sprint and landing restore it.
		defaultPlayerSpeed = playerSpeed;
	}

	// Update is called once per frame
	void Update() {

		if (CheckIfGrounded.playerGrounded && inputAllowed) {
			// Axis input adds up per frame while grounded; with stepLimit 20 and full forward
			// input, a step sound plays every 20 frames.
			stepCountH += Input.GetAxis("Horizontal");
			stepCountV += Input.GetAxis("Vertical");
		}

		if (stepCountH >= stepLimit || stepCountH <= -stepLimit || stepCountV >= stepLimit || stepCountV <= -stepLimit) {
			// Random.Range with ints excludes the upper bound, so any clip can play; steps must
			// not be empty.
			aS.clip = steps[Random.Range(0, steps.Length)];
			aS.Play();
			stepCountH = 0;
			stepCountV = 0;
		}

		if (inputAllowed) {
			player.transform.Translate(Input.GetAxis("Horizontal") * Time.deltaTime * playerSpeed, 0, Input.GetAxis("Vertical") * Time.deltaTime * playerSpeed);
		}

		if (Input.GetButtonDown("Jump") && CheckIfGrounded.playerGrounded && Climbable.allowedTojump) {
			playerRB.AddForce(Vector3.up * jumpHeight * 100);
			CheckIfGrounded.playerGrounded = false;

			// Slowed while airborne; the grounded check below restores it on landing.
			playerSpeed = playerSpeed / 1.5f;

			// Primed so the first movement after landing plays a step sound almost at once.
			stepCountH = stepLimit - 1;
			stepCountV = stepLimit - 1;
		}

		if (Input.GetButtonDown("LShift") && CheckIfGrounded.playerGrounded && !sprinting) {
			playerSpeed = playerSpeed * 2;
			sprinting = true;
		}

		if (Input.GetButtonUp("LShift") && sprinting) {
			playerSpeed = defaultPlayerSpeed;
			sprinting = false;
		}

		// Mouse look freezes while the game is paused.
		if (!UI_Manager.gamePaused) {
			Update_FPS_Cam();
		}




		if (CheckIfGrounded.playerGrounded) {
			playerSpeed = sprinting ? defaultPlayerSpeed * 2 : defaultPlayerSpeed;
		}

		//during a forced view the camera keeps looking at the target
		if (!inputAllowed && camTarget != null) {
			gameObject.transform.LookAt(camTarget.transform.position);
		}


	}

	//function for the in-built camera mechanics for the player
	public void Update_FPS_Cam() {
		//only when there's no forced view target, which is the default state for this game
		//otherwise the mouse would fight the forced view
		if (camTarget == null) {
			//get the mouse direction based on the sesitivity
			rotX = Input.GetAxis("Mouse X") * sensitivity;
			rotY = Input.GetAxis("Mouse Y") * sensitivity;

			//make the player rotate accordingly
			player.transform.Rotate(0, rotX, 0);
			//and the camera in the opposite rotation direction according to vertical parameters
			transform.Rotate(-rotY, 0, 0);
		}
	}

	//turning the player input off and on
	public void Stop() {
		inputAllowed = false;
	}

	public void Continue() {
		inputAllowed = true;
	}

	//this function makes the player look at a target for a set time
	public void ForcedView(GameObject origin, GameObject target, float time) {
		// Calling this again during a forced view starts a second timer; the first to finish hands
		// control back.
		StartCoroutine(ForcedViewCoroutine(time));
		//and we turn off the player controller to offer a fix view
		camTarget = target;
		Stop();
	}

	public IEnumerator ForcedViewCoroutine(float time) {
		yield return new WaitForSeconds(time);

		Continue();

		gameObject.transform.LookAt(null);
		camTarget = null;


		float rotationFixY = gameObject.transform.eulerAngles.y - player.transform.eulerAngles.y;
		player.transform.Rotate(0, rotationFixY, 0);

		// Copying the parent's rotation clears the camera's pitch, so the view returns level.
		gameObject.transform.rotation = transform.parent.rotation;

	}

}
