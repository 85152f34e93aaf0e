using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour {

    public static GameManager Instance;

    GameObject cheatPos00;
    GameObject player;

    public GameObject lantern;

    public bool standingInLight;

    // Start is called before the first frame update
    void Start() {

        // Assigned in Start, so code reading Instance in Awake, or in a Start that runs earlier,
        // gets null.
        Instance = this;

        cheatPos00 = GameObject.Find("CheatPos00");
        player = GameObject.Find("Player");
    }

    // Update is called once per frame
    void Update() {

        //16.04 cheats
        if (Input.GetButtonDown("1")) {
            // Debug jump to CheatPos00 with the lantern; buttons named 1 and 2 must exist in the
            // Input Manager, or GetButtonDown throws.
            player.transform.position = cheatPos00.transform.position;
            player.transform.rotation = cheatPos00.transform.rotation;
            lantern.SetActive(true);
        }

        //16.04 cheats
        if (Input.GetButtonDown("2")) {
            SceneManager.LoadScene("FloatingFloor");
        }



    }
}
