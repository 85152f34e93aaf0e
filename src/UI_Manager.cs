/*
 * Runs a pause menu where the Cancel button toggles between play (time running, cursor locked) and
 * pause (time stopped, cursor free, basic panel and its three buttons active). While paused,
 * button callbacks swap the settings panel, the only one showing the brightness slider, with the
 * controls panel. The slider sets a static gray value for the ambient light, and Restart reloads
 * the scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UI_Manager : MonoBehaviour {
    public GameObject menu;
    /// <summary>
    /// Static, so every instance shares one flag, and each Start resets it to false.
    /// </summary>
    public static bool gamePaused;
    public Button settingsButton;
    public Button controlsButton;
    public Button quitButton;
    public Image bg_settings;
    public Image bg_basic;
    public Image bg_controls;
    public Slider brightnessSlider;
    /// <summary>
    /// Gray level for all three ambient color channels, starting at 0 (black).
    /// </summary>
    public static float rbgValue;

    // Start is called before the first frame update
    void Start() {
		gamePaused = false;
        menu.SetActive(true);
        // Disabling the Button components keeps them from reacting to clicks until the game is
        // paused.
        settingsButton.enabled = false;
        controlsButton.enabled = false;
        quitButton.enabled = false;

        bg_settings.enabled = false;
        bg_basic.enabled = false;
        bg_controls.enabled = false;

        brightnessSlider.gameObject.SetActive(false);

        rbgValue = 0f;
		RenderSettings.ambientLight = new UnityEngine.Color(rbgValue,rbgValue,rbgValue, 1.0f);
		RenderSettings.fog = true;
    }

    // Update is called once per frame
    public void Update() {
        if (!gamePaused) {
            // Relocks every frame while playing, so the cursor cannot stay unlocked outside the
            // menu.
            Cursor.lockState = CursorLockMode.Locked;
        }
        
        //Pausing
        if (Input.GetButtonDown("Cancel")) {
            if (gamePaused == false) {
                // A time scale of 0 freezes time-scaled motion, but Update still runs, so Cancel
                // can still unpause.
                Time.timeScale = 0.0f;
                Cursor.lockState = CursorLockMode.None;
                Cursor.visible = true;

                bg_settings.enabled = false;
               	bg_controls.enabled = false;
               	bg_basic.enabled = true;
                brightnessSlider.gameObject.SetActive(false);

                gamePaused = true;
                settingsButton.enabled = true;
                controlsButton.enabled = true;
                quitButton.enabled = true;
            } else if (gamePaused == true) {
                Time.timeScale = 1.0f;
                Cursor.lockState = CursorLockMode.Locked;
                Cursor.visible = false;

                gamePaused = false;
                bg_settings.enabled = false;
                bg_controls.enabled = false;
                bg_basic.enabled = false;
                settingsButton.enabled = false;
                controlsButton.enabled = false;
                quitButton.enabled = false;

                brightnessSlider.gameObject.SetActive(false);
            }
        }
    }


    // Restarting
    public void Restart() {
        // Loading does not reset Time.timeScale, so it is set back here, or the menu's 0 would stay.
        Time.timeScale = 1.0f;
        SceneManager.LoadScene("MainScene");
    }

    /// <summary>
    /// Each panel method enables one background and disables the other two, so only one panel shows
    /// at a time.
    /// </summary>
    public void openSettings() {
        bg_settings.enabled = true;
        bg_controls.enabled = false;
        bg_basic.enabled = false;

        brightnessSlider.gameObject.SetActive(true);
    }
    
    public void openControls() {
        bg_basic.enabled = false;
        bg_controls.enabled = true;
        bg_settings.enabled = false;

        brightnessSlider.gameObject.SetActive(false);
    }

    // Quitting
    public void quitGame() {
        // Has no effect when run inside the Unity editor.
        Application.Quit();
    }

	/// <summary>
	/// For example, a slider value of 0.5 sets ambient light to (0.5, 0.5, 0.5, 1).
	/// </summary>
	public void brightnessAdjustment(float brightness){
        rbgValue = brightness;
		RenderSettings.ambientLight = new UnityEngine.Color(rbgValue,rbgValue,rbgValue, 1.0f);
	}
}
