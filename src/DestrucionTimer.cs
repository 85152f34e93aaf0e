using UnityEngine;

public class DestrucionTimer : MonoBehaviour {

	public float timer;

    // Update is called once per frame
    void Update() {
        // Seconds left; a value of 0 or less destroys on the first Update.
        timer -= Time.deltaTime;

		if (timer <= 0) {
			Destroy(gameObject);
		}
    }
}
