/*
 * Fails the game when anything on layer 8 collides with it.
 */
using UnityEngine;

public class KillObject : MonoBehaviour {

    private void OnCollisionEnter2D(Collision2D col) {
        if(col.gameObject.layer == 8) {
            GameManager.instance.FailGame();
        }
    }
}
