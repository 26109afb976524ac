/*
 * Holds a rigidbody still until a set delay after each jump, then lets it fall, and returns it to
 * its starting pose whenever the game reinitializes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Ball : MonoBehaviour {
    Rigidbody2D rb;

    public bool respawnOnRestart;
    Vector3 startPosition;
    Quaternion startRotation;
    public float delay = 2f;

    private void Awake() {
        rb = GetComponent<Rigidbody2D>();
    }

    /// <summary>
    /// The pose captured here is the one Reinitialize restores.
    /// </summary>
    private void Start() {
        startPosition = transform.position;
        startRotation = transform.rotation;
    }

    private void OnEnable() {
        GameManager.OnJump += StartWait;
        GameManager.OnReinitialized += Reinitialize;
    }

    private void OnDisable() {
        GameManager.OnJump -= StartWait;
        GameManager.OnReinitialized -= Reinitialize;
    }

    private void StartWait() {
        StartCoroutine(wait(delay));
    }

    /// <summary>
    /// WaitForSeconds uses scaled time, so slow motion lengthens the real wait: a delay of 2 held
    /// at timeScale 0.1 would take 20 real seconds.
    /// </summary>
    IEnumerator wait(float time) {
        yield return new WaitForSeconds(time);
        StartFalling();
    }

    private void StartFalling() {
        rb.isKinematic = false;
    }

    /// <summary>
    /// Making it kinematic again and zeroing both velocities stops it from drifting after the
    /// reset.
    /// </summary>
    private void Reinitialize() {
        StopAllCoroutines();
        rb.isKinematic = true;
        rb.velocity = Vector3.zero;
        rb.angularVelocity = 0;
        transform.position = startPosition;
        transform.rotation = startRotation;
    }
}
