/*
 * Handles collision damage for a player limb. Every impact, from any layer, becomes ten times the
 * relative speed. A mid-range hit flashes the sprite toward hitColor. A heavy hit plays an ouch
 * sound and spawns blood every time. Any hit above the lower threshold also plays a hit sound. All
 * damage goes to the limbs controller when it shares this limb's root.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StickmanLimb : MonoBehaviour
{
    public float damageRedThreshold;
    public float maxDamageRedThreshold;
    public float fractureThreshold;

    private SpriteRenderer spriteRend;
    public Color normalColor;
    public Color hitColor;

    public float lerpTime = 0.75f;

    public Transform bloodPrefab;

    private bool lerpingColor = false;
    private Coroutine lerpCoroutine;
    void Awake()
    {
        spriteRend = GetComponent<SpriteRenderer>();
    }

    void OnCollisionEnter2D(Collision2D col)
    {
        // Only the first contact point is used to place blood.
        HandleDamage(col.relativeVelocity.magnitude * 10, col.contacts[0]);
    }

    IEnumerator lerpColor(float damage)
    {
        lerpingColor = true;
        float t = 0;
        float lerpTimeByOne = 1 / lerpTime;
        // With thresholds 10 and 30, damage 25 tints 0.75 of the way to hitColor. The fade in and
        // the fade out each take lerpTime seconds.
        Color endColor = Color.Lerp(normalColor, hitColor, (damage - damageRedThreshold) / (maxDamageRedThreshold - damageRedThreshold));
        while (t <= 1)
        {
            t += Time.deltaTime * lerpTimeByOne;
            spriteRend.color = Color.Lerp(normalColor, endColor, t);
            yield return null;
        }

        t = 0;
        while (t <= 1)
        {
            t += Time.deltaTime * lerpTimeByOne;
            spriteRend.color = Color.Lerp(endColor, normalColor, t);
            yield return null;
        }
        lerpingColor = false;
        spriteRend.color = normalColor;
    }

    internal void TakeHit(float damage, ContactPoint2D contact)
    {
        // A new hit cancels the running flash and restarts it from normalColor toward the new
        // tint.
        if(lerpingColor && lerpCoroutine != null)
        {
            StopCoroutine(lerpCoroutine);
        }
        lerpCoroutine = StartCoroutine(lerpColor(damage));
    }

    internal void TakeFracture(float damage, ContactPoint2D contact)
    {
        if(StickmanLimbsController.slc)
        StickmanLimbsController.slc.PlayOuchSound();

        // This limb has no blood delay, so each heavy hit spawns a splash, which is removed after
        // 3 seconds.
        Transform blood = Instantiate(bloodPrefab, contact.point, Quaternion.identity);
        blood.rotation= Quaternion.FromToRotation(Vector2.right, contact.normal);
        Destroy(blood.gameObject, 3);
    }

    private void HandleDamage(float damage, ContactPoint2D contact)
    {
        if (damage > damageRedThreshold && damage<maxDamageRedThreshold)
        {
            TakeHit(damage,contact);
        }

        else if(damage>=maxDamageRedThreshold)
        {
            TakeFracture(damage,contact);
        }

        if(damage>damageRedThreshold && StickmanLimbsController.slc)
        {
            StickmanLimbsController.slc.PlayHitSound();

        }

        // The root comparison makes only limbs under the controller's own hierarchy change its
        // health, and damage below the thresholds is passed on too.
        if(StickmanLimbsController.slc && StickmanLimbsController.slc.transform.root == this.transform.root)
        {
            StickmanLimbsController.slc.HandleDamage(damage);
        }
    }
}
