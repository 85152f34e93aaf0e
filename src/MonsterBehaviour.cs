using UnityEngine;

public class MonsterBehaviour : MonoBehaviour {

    //what the monster is heading for: the player, or a bait that lures it
    public GameObject currentTarget;

    //units per second
    public float speed;

    Vector3 startPos;

    // Start is called before the first frame update
    void Start() {
        startPos = gameObject.transform.position;
    }

    // Update is called once per frame
    void Update() {
        if (currentTarget != null) {
            transform.position = Vector3.MoveTowards(transform.position, currentTarget.transform.position, speed * Time.deltaTime);
        }
    }

    //sent by the glow: back to where it started, with no target
    public void Revert() {
        transform.position = startPos;
        currentTarget = null;
    }
}
