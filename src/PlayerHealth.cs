using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerHealth : MonoBehaviour {

    public int health;

    //sent by the monster's knockback; at zero health the game is over
    public void Hit(int damage) {
        health -= damage;

        if (health <= 0) {
            SceneManager.LoadScene("GameOver");
        }
    }
}
