using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CollisionTimer : MonoBehaviour {

	Vector3 startPos;
	Quaternion startRot;


	void Start() {
		startPos = gameObject.transform.position;
		startRot = gameObject.transform.rotation;
	}


	public void OnCollisionEnter(Collision collision) {
		// Every collision starts another timer, so the object is put back 7 s after each hit,
		// possibly several times.
		StartCoroutine(Vanish());
	}


	public IEnumerator Vanish() {

		yield return new WaitForSeconds(7);

		gameObject.GetComponent<Rigidbody>().velocity = Vector3.zero;

		gameObject.transform.position = startPos;
		gameObject.transform.rotation = startRot;


	}
}
