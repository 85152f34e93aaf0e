using UnityEngine;

public class EnterLevel01Trigger : MonoBehaviour {

    public GameObject legoWall;
    public GameObject normalWall;

    public void Start() {
        // The trigger volume is visible in the editor but hidden in play.
        GetComponent<MeshRenderer>().enabled = false;

    }

    public void OnTriggerEnter(Collider other) {
        if (other.CompareTag("Player")) {
            legoWall.SetActive(false);
            normalWall.SetActive(true);
        }
    }
}
