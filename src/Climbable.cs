using UnityEngine;

public class Climbable : MonoBehaviour {

    public static bool allowedTojump;

    // Start is called before the first frame update
    public void Start() {
        allowedTojump = false;
    }

    public void OnTriggerStay(Collider other) {
        // Shared by all Climbables and set by any collider; leaving one volume clears it for all.
        allowedTojump = true;
    }

    public void OnTriggerExit(Collider other) {
        allowedTojump = false;
    }
}
