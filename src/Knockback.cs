using UnityEngine;

public class Knockback : MonoBehaviour {
    
    public float hitforce;

    public void OnTriggerEnter(Collider other) {

        if (other.CompareTag("Player")) {
            Debug.Log("Slapping the Player");

            // Pushed along this trigger's forward plus up; hitforce 5 gives (forward + up) × 500.
            other.GetComponent<Rigidbody>().AddForce((transform.forward + Vector3.up) * 100 * hitforce);
            other.gameObject.SendMessage("Hit",5);
        }


        
    }


}
