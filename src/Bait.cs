using UnityEngine;

public class Bait : MonoBehaviour {

    public GameObject[] monsters;

    public int baitRange;

    // Start is called before the first frame update
    public void Start() {

        // Collected once, so monsters spawned or activated after Start are never lured.
        monsters = GameObject.FindGameObjectsWithTag("Monster");


    }

    public void Update() {


        //if the bait object is set to "Active"
        if (gameObject.tag == "Active Bait") {

            //each frame it checks if any monster is near said object and within the aforementioned tolerance
            foreach (GameObject monster in monsters) {
                if (Vector3.Distance(transform.position, monster.transform.position) <= baitRange && monster.GetComponent<MonsterBehaviour>() != null) {
                    monster.GetComponent<MonsterBehaviour>().currentTarget = gameObject;
                }

            }

        }

    }


    //once hit, it stops luring monsters
    public void Hit() {
        // Changing the tag is what stops the luring, since Update only acts on the Active Bait
        // tag.
        gameObject.tag = "Inactive Bait";
    }




}
