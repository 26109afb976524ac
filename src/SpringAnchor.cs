/*
 * Marks its position in the Scene view with a small red wire sphere.
 */
using UnityEngine;

public class SpringAnchor : MonoBehaviour {

    private void OnDrawGizmos() {
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position, 0.15f);
    }
}
