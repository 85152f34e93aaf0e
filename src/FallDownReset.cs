using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FallDownReset : MonoBehaviour {
    public GameObject respawnPos;
    AudioSource aS;

    // Start is called before the first frame update
    void Start() {
        aS = gameObject.GetComponent<AudioSource>();
    }


    public void OnTriggerEnter(Collider other) {

        // Any collider entering is respawned, not only the player.
        StartCoroutine(Reset(other.gameObject));
    }

    public IEnumerator Reset(GameObject thing) {

        yield return new WaitForSeconds(1);


        if (thing.CompareTag("Player")) {
            aS.Play();
        }
        thing.transform.position = respawnPos.transform.position;

        // The lantern is moved twice: first to respawnPos, then to the object named LaunchPoint,
        // which must exist.
        if (thing.tag == "Lantern") {
            thing.transform.position = GameObject.Find("LaunchPoint").transform.position;
        }

    }
}
