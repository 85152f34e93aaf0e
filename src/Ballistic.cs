using UnityEngine;





/// <summary>
/// Grabs a lantern with the left button, aims it along a computed arc while held, charges with the
/// right button and throws when the right button is released.
/// </summary>
public class Ballistic : MonoBehaviour {

    //lantern gun variables

	//the current gun target from which the gunParent will gauge and decide the angle of the Lantern following the mouse click
	public GameObject target;

	//the transform parent to whom the lantern will be attached and shot out from
	public Transform gunParent;

    //the bullet speed: it's the default power of the object the player will charge up to 13, releasing with the right mouse click
	public static float bulletSpeed;

    //the integration time step used for the trajectory
	public static float h;

    //the linerender variable for the trajectory aim assistance
	LineRenderer lineRenderer;

    //retrieving the player object
	GameObject player;

    //getting the null target position if the target is too far from throwing range
	GameObject nullTargetPos;

	public GameObject interactedObject;

	public GameObject bullet;

	/// <summary>
	/// How far past the hit point the target is pushed along forward; reset to 2 on every left
	/// click, even one that grabs nothing, and grows while charging.
	/// </summary>
	public float throwMultiplier;

	public static bool isHoldingLantern;


	//capturing the time step and the line renderer
	void Awake() {

		// The preview steps by the physics time step, so each line point stands for one
		// FixedUpdate of flight.
		h = Time.fixedDeltaTime;
		lineRenderer = GetComponent<LineRenderer>();
	}

    // Start is called before the first frame update
    public void Start() {

		// Static, so every Ballistic shares one speed; reset here and again on each left click.
		bulletSpeed = 10;
		isHoldingLantern = false;

		lineRenderer.enabled = false;
		player = gameObject.transform.parent.gameObject;

		nullTargetPos = GameObject.Find("NullTargetPos");
    }

    // Update is called once per frame
    void Update() {

		// Runs every frame even while the line is hidden, so gunParent and target must always be
		// assigned.
		DrawTrajectoryPath();

		//if the bullet is not null, it faces the main camera
		if (bullet) {
			bullet.transform.LookAt(Camera.main.transform.position);
		}


		//Friendly reminder that 0 on the mouse is left click, 1 is right click, and 2 is middle mouse click
        if (Input.GetMouseButtonDown(0) && !isHoldingLantern) {
			//get the ray direction where the camera is looking at
			Ray ray = Camera.main.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0));
			// Only objects within 5 units along the screen-centre ray can be grabbed.
			RaycastHit hit;
			//if the player is looking at something and he is within range,
			if (Physics.Raycast(ray, out hit, 5)) {
				//getting the object which the user is manipulating
				interactedObject = hit.collider.gameObject;
				//only the lantern object is allowed to be grabbed and moved
				if (interactedObject.CompareTag("Lantern")) {

					//move the parent of the gun to the point where the player is
					gunParent.transform.parent = gameObject.transform;
					gunParent.transform.position = gameObject.transform.position;

					bullet = interactedObject;
					//assign the lantern as the bullet
					bullet.transform.parent = gunParent.transform;
					// Snapped onto the gun; the lantern then goes to layer 2, Unity's Ignore
					// Raycast layer, so the aiming ray passes through it.
					bullet.transform.position = gunParent.transform.position;
					//removing the rigidbody so the lantern stays attached to the gun
					Destroy(bullet.GetComponent<Rigidbody>());
					//setting the bullet to an ignore ray
					bullet.layer = 2;

					//setting the bool to true while the lantern is held
					isHoldingLantern = true;
				}
			}
			//setting default bullet speed and throw multiplier (otherwise the player may get a lot of space of movement while throwing the lantern)
			bulletSpeed = 10;
			throwMultiplier = 2;
		}


        //aim while the left mouse button is held
		if (Input.GetMouseButton(0) && isHoldingLantern && !Movable.isMovingObject) {

			//rotate the gun
			RotateGun();
			//make the line renderer appear
			lineRenderer.enabled = true;
			//make the target appear
			target.SetActive(true);

			//set up the camera ray
			Ray ray = Camera.main.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0));
			RaycastHit hit;
			// The aim ray reaches 20 units, but the target only follows it within 10 of this
			// object.
			Physics.Raycast(ray, out hit, 20);

			//if it's close enough to throw it, put the target over the hit point
			//(if in future you want to have more space for a more challenging gameplay, just change the 10 with the desired value)
			if ( Vector3.Distance(gameObject.transform.position, hit.point)  <= 10) {
				//placing the target on the hit point, pushed forward by the throw multiplier
				target.transform.position = hit.point + (transform.forward * throwMultiplier) ;
            } else {
				//otherwise set the target to default null position
				target.transform.position = nullTargetPos.transform.position;
            }

            
		//OTHERWISE, if the player is not aiming a held lantern or an object is being moved,
		} else {
			//lineRenderer isn't allowed to render
			lineRenderer.enabled = false;
			//target isn't visible
			target.SetActive(false);
		}


        // hold right mouse button to build up a speed which translates into the amount of force the bullet is thrown with
        if (Input.GetMouseButton(0) && Input.GetMouseButton(1) && isHoldingLantern && bulletSpeed <= 13 && !Movable.isMovingObject) {
			//charging the throw over time
			throwMultiplier += Time.deltaTime * 2;
			// Both grow 2 per second and the cap is checked before adding, so speed climbs from 10
			// to just over 13 in about 1.5 s; after 1 s speed is 12 and the multiplier 4.
			bulletSpeed += Time.deltaTime * 2;
		}

		//shoot the bullet when the right mouse button is released while the lantern is held
		if (Input.GetMouseButton(0) && Input.GetMouseButtonUp(1) && isHoldingLantern && !Movable.isMovingObject) {
			//detaching the gun and turning off the visible targeting paths
			gunParent.transform.parent = null;
			bullet.transform.parent = null;
			lineRenderer.enabled = false;

			isHoldingLantern = false;

			// The rigidbody was destroyed on grab, so a new one is added; with gravity on, the
			// flight follows the previewed arc.
			bullet.AddComponent<Rigidbody>();
			bullet.GetComponent<Rigidbody>().useGravity = true;
			bullet.GetComponent<BoxCollider>().enabled = true;
			bullet.GetComponent<Rigidbody>().detectCollisions = true;
			//back on the default layer, so the lantern can be grabbed again
			bullet.layer = 0;

			bullet.transform.rotation = gunParent.transform.rotation;

			// Same speed and direction the preview uses, so the lantern follows the drawn line.
			bullet.GetComponent<Rigidbody>().velocity = bulletSpeed * gunParent.transform.forward;



			//ensure the default state of the target is deactivated
			target.SetActive(false);
			// Cleared so Update stops turning the thrown lantern toward the camera.
			bullet = null;
			

		}
	}


    //this method is for adjusting the angle of the gun
	public void RotateGun() {
		//the two possible launch angles
		float? theta1 = 0.0f, theta2 = 0.0f;
		//"theta sub one" and "theta sub two", good guide on understanding it visually:
		//https://youtu.be/BP-h-zytWQc?t=160.
		//(though it doesn't go in too much depth at the math side of things, but visually helps)
		CalculateAngleToHitTarget(out theta1, out theta2);
		//based on theta1 (the high angle) we rotate the gun
		float theta = theta1.Value;
		// A positive X rotation pitches down in Unity, so 360 minus theta tilts up; theta 30 gives
		// 330, and the no-solution 0 keeps the gun level.
		gunParent.localEulerAngles = new Vector3(360.0f - theta, 0.0f, 0.0f);

		//rotate the player and the back camera accordingly
		transform.LookAt(target.transform.position);
		//we only need the Y rotation
		transform.eulerAngles = new Vector3(0.0f, transform.rotation.eulerAngles.y, 0.0f);
	}

	//this methods handles the calulation of the launch angle needed to hit the target under gravity
	//If you want to learn how it works, just look up "ballistic trajectory angle calculation"
	public void CalculateAngleToHitTarget(out float? theta1, out float? theta2) {
		//speed is the power of the throw
		float speed = bulletSpeed;
		//we get the distance from the the gun tip and the target
		Vector3 toTarget = target.transform.position - gunParent.transform.position;
		//we get the height (+ is up, - is down)
		float yOffset = toTarget.y;
		//we flatten the vector to get the horizontal direction only
		toTarget.y = 0.0f;
		//and we get the horizontal distance
		float xDistance = toTarget.magnitude;
		//a fixed value for gravity
		float gravity = 9.81f;

        //theta equation: https://en.wikipedia.org/wiki/Projectile_motion
        //the speed squared
		float speedSquared = speed * speed;
        //the term under the square root of the angle equation
		float discriminant = speedSquared * speedSquared - gravity * (gravity * xDistance * xDistance + 2 * yOffset * speedSquared);
		//if the term is negative the target can't be reached with this speed
		if (discriminant >= 0.0f) {

			//get the square root of the term
			float sqrt = Mathf.Sqrt(discriminant);

			//two possible angles: high and low
			float highTheta = speedSquared + sqrt;
			// Example: speed 10, target 5 units away at equal height: root of 10000 − 9.81·245.25
			// ≈ 87.1, giving atan(187.1/49.05) ≈ 75.3° and atan(12.9/49.05) ≈ 14.7°.
			float lowTheta = speedSquared - sqrt;

			//gravity factor
			float gravityTimesXDistance = gravity * xDistance;
			//Atan2 outputs radians, so we convert the angles to degrees
			theta1 = Mathf.Atan2(highTheta, gravityTimesXDistance) * Mathf.Rad2Deg;
			// With the target straight above or below, xDistance is 0 and the high angle comes out
			// as 90°.
			theta2 = Mathf.Atan2(lowTheta, gravityTimesXDistance) * Mathf.Rad2Deg;
		} else {
			//otherwise there's no solution, we just use an angle of 0
			theta1 = 0.0f;
			theta2 = 0.0f;
		}
	}


	//drawing the arrow path to look at
	public void DrawTrajectoryPath() {

		//get the trajectory time to know how far is the target in Times
		float totalTime = CalculateTimeToHitTarget();

		//the number of line points is the time to the target divided by the time step
		int trajectoryLinePointsCount = Mathf.RoundToInt(totalTime / h);
		//setting the number of points of the trajectory line
		lineRenderer.SetVertexCount(trajectoryLinePointsCount);

		//get the velocity of the gun
		Vector3 currentVelocity = gunParent.transform.forward * bulletSpeed;
		//get the position of the gun
		Vector3 currentPosition = gunParent.transform.position;

		//the next position and velocity of the simulated object
		Vector3 newPosition = Vector3.zero,
				newVelocity = Vector3.zero;

		//stepping the simulation and placing a line point at each step
		for (int i = 0; i < trajectoryLinePointsCount; i++) {
			//draw the current line points
			lineRenderer.SetPosition(i, currentPosition);

			//get the next position and velocity
			CurrentIntegrationMethod(h, currentPosition, currentVelocity, out newPosition, out newVelocity);
			//update the position and direction
			currentPosition = newPosition;
			currentVelocity = newVelocity;
		}
	}

	//function on how long the thrown object takes to fall to the target height
	public float CalculateTimeToHitTarget() {
		//defining varible where it's going to be sent based on the default velocity
		Vector3 currentVelocity = gunParent.transform.forward * bulletSpeed;
		//getting the current position of where is the object at
		Vector3 currentPosition = gunParent.transform.position;

		//like the prior definition the newPosition is where the object is sent off after it is thrown
		Vector3 newPosition = Vector3.zero,
				newVelocity = Vector3.zero;

		//the simulated time, capped at 30 seconds
		float time = 0;
		// The 30 s cap ends the loop when the arc never drops below the target; if h is 0.02 that
		// is at most 1500 steps, and as many line points.
		while (time < 30.0f) {
			//we step the simulation
			CurrentIntegrationMethod(h, currentPosition, currentVelocity, out newPosition, out newVelocity);
			//then we check if the object is falling
			if (newPosition.y < currentPosition.y) {
				//if the new Y position is lower than the target position, it breaks, adding two more time steps
				if (newPosition.y < target.transform.position.y) {
					// The end test only runs while falling, so rising past the target height does
					// not stop it; the two extra steps carry the line slightly past the target.
					time += h * 2;
					break;
				}
			}

			//otherwise we continue from the new position
			currentPosition = newPosition;
			currentVelocity = newVelocity;

			//increasing the time by 1 H
			time += h;
		}

		//returning the time
		return time;
	}

	//this method steps the trajectory simulation with the backward euler method
	public static void CurrentIntegrationMethod(float h, Vector3 currentPosition, Vector3 currentVelocity, out Vector3 newPosition, out Vector3 newVelocity) {
		//backward euler yields a curved trajectory with good accuracy
		IntegrationMethods.BackwardEuler(h, currentPosition, currentVelocity, out newPosition, out newVelocity);
	}


}
