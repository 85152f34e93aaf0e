using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Walks the teddy bear through positions: touching it forces the view, then after 2 s it hides and
/// travels on, and some indexes switch level pieces.
/// </summary>
public class Bear : MonoBehaviour {
    public GameObject teddy;
    GameObject player;
    GameObject playerCam;
    public GameObject[] positions;
    public int currentPosIndex;

    public GameObject particles;

    bool inProgress;

    bool traveling;

    public GameObject viewPos;

    Animator anim;

    public GameObject bearFindWall;

    public GameObject bearFindWallTwo;

    public GameObject cutOff0203;
    public GameObject cutOffFloor;

    public GameObject jumpHazardText;

    public GameObject baitDoll;

    public GameObject secondLantern;
    public GameObject rubicToBePushed;



    // Start is called before the first frame update
    void Start() {
        currentPosIndex = 0;
        gameObject.transform.position = positions[0].transform.position;

        player = GameObject.Find("Player");
        playerCam = GameObject.Find("PlayerCam");


        anim = gameObject.GetComponent<Animator>();

        foreach (GameObject pos in positions) {
            // Every position needs a MeshRenderer; the markers are never drawn.
            pos.GetComponent<MeshRenderer>().enabled = false;
            pos.SetActive(false);
        }

        // Only the next marker is active; Vanishing activates each one as the bear heads there.
        positions[0].SetActive(true);

    }

    // Update is called once per frame
    public void Update() {
        //while traveling, the bear moves towards its next position
        if (traveling) {
            // 12.5 units per second, scaled by deltaTime so travel speed does not follow the frame
            // rate.
            gameObject.transform.position = Vector3.MoveTowards(transform.position, positions[currentPosIndex].transform.position, 12.5f * Time.deltaTime);
        }

        //upon the teddy bear being sufficiently close
        if (traveling && Vector3.Distance(transform.position, positions[currentPosIndex].transform.position) < 2) {
            traveling = false;

            gameObject.transform.position = positions[currentPosIndex].transform.position;
            gameObject.transform.rotation = positions[currentPosIndex].transform.rotation;

            teddy.SetActive(true);
            gameObject.GetComponent<SphereCollider>().enabled = true;
            gameObject.GetComponent<MeshCollider>().enabled = true;

            particles.SetActive(false);

        }



    }

    //trigger function to start the vanishing coroutine
    public void OnTriggerEnter(Collider other) {
        // inProgress blocks repeat triggers during the 2 s wait.
        if (other.CompareTag("Player") && !inProgress && currentPosIndex < positions.Length - 1) {
            // StartCoroutine runs Vanishing up to its first yield at once, so currentPosIndex is
            // already incremented below: index 2 means the bear was touched at position 1.
            StartCoroutine(Vanishing());
            inProgress = true;


            if (currentPosIndex == 2) {
                bearFindWall.SetActive(false);
                secondLantern.SetActive(false);
            }


            if (currentPosIndex == 3) {
                bearFindWallTwo.SetActive(false);
            }


            if (currentPosIndex == 7) {
                StartCoroutine(ActivateStuff(cutOff0203, 0));
                StartCoroutine(ActivateStuff(jumpHazardText, 3));
                cutOffFloor.SetActive(false);
            }

            if (currentPosIndex == 8) {
                baitDoll.tag = "Active Bait";
            }


            if (currentPosIndex == 9) {
                StartCoroutine(PushStuff());
            }

            

        }



    }


    //the bear vanishes and travels on to its next position
    public IEnumerator Vanishing() {

        currentPosIndex++;
        positions[currentPosIndex].SetActive(true);

        //the forced view makes the player look at the bear while it vanishes
        playerCam.GetComponent<FPS_Controller>().ForcedView(viewPos, viewPos, 6);

        particles.SetActive(true);


        yield return new WaitForSeconds(2);


        //hiding the teddy and its colliders while it travels
        teddy.SetActive(false);
        gameObject.GetComponent<SphereCollider>().enabled = false;
        gameObject.GetComponent<MeshCollider>().enabled = false;

        // Colliders stay off until arrival re-enables them, so clearing inProgress here allows no
        // trigger mid-travel.
        inProgress = false;
        traveling = true;


    }


    public IEnumerator ActivateStuff(GameObject stuff, float timer) {
        yield return new WaitForSeconds(timer);
        stuff.SetActive(true);

    }


    public IEnumerator PushStuff() {
        yield return new WaitForSeconds(4);

        // A single push of 700 along the object's own forward, using the default Force mode.
        rubicToBePushed.GetComponent<Rigidbody>().AddForce((rubicToBePushed.transform.forward) * 700);

    }

}
