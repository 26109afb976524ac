/*
 * A platform that counts touches from layer-8 objects. Each counted touch tints it from startColor
 * toward endColor, and it deactivates itself when the count runs out.
 */
using UnityEngine;

public class LimitedBouncy : MonoBehaviour {
    [Header("Touches settings")]
    public int touchesLimit = 5;

    public int currentTouchs = 0;

    public float nextTouchThreshold = 0.5f;

    [Header("Graphics")]
    public SpriteRenderer spriteRend;
    public Color startColor = new Color(1, 1, 1, 1);
    public Color endColor = new Color(1, 1, 1, 1);

    public bool killingActivated;
    public float lastTouchTime;

    private void Awake() {
        currentTouchs = touchesLimit;
    }

    internal void HandleTouch() {
        // Touches closer together than nextTouchThreshold in scaled time count as one.
        // lastTouchTime starts at 0, so touches during the first threshold seconds are ignored.
        if(Time.time - lastTouchTime > nextTouchThreshold) {
            currentTouchs--;
            lastTouchTime = Time.time;
            if(currentTouchs > 0) {
                // With a limit of 5 and 4 touches left, t = 1 - 4/5 = 0.2.
                spriteRend.color = Color.Lerp(startColor, endColor, 1 - ((float)currentTouchs / touchesLimit));
            } else {
                killingActivated = true;
                spriteRend.color = endColor;
                gameObject.SetActive(false);
            }
        }
    }

    private void OnCollisionEnter2D(Collision2D col) {
        if(!killingActivated && col.gameObject.layer == 8) {
            HandleTouch();
        }
    }
}
