using UnityEngine;
using UnityEngine.SceneManagement;

public class GOS : MonoBehaviour {

    // Start is called before the first frame update
    void Start() {
        // Releases the cursor that FPS_Controller locked, so it can be used on this screen.
        Cursor.lockState = CursorLockMode.None;
    }

    public void Restart() {
        Debug.Log("Works?");
        // Level01 must be in the build's scene list.
        SceneManager.LoadScene("Level01");
    }
}
