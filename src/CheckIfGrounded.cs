using UnityEngine;

public class CheckIfGrounded : MonoBehaviour {

	public static bool playerGrounded;

	/// <summary>
	/// Any collision counts, walls included; only a jump clears the flag.
	/// </summary>
	void OnCollisionEnter() {
		playerGrounded = true;
	}
}
