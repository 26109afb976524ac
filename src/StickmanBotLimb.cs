/*
 * Handles collision damage for one limb of a bot. Only hits from layers in damageLayerMask count,
 * and damage is scaled from impact speed. A mid-range hit flashes the sprite toward hitColor; a
 * heavy hit plays an ouch sound and spawns blood. Both kinds pass the damage to the owning
 * KillTarget. When a joint breaks on a bearing limb, the whole bot drops its pose springs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StickmanBotLimb : MonoBehaviour
{
    public float damageRedThreshold;
    public float maxDamageRedThreshold;
    public float fractureThreshold;

    private SpriteRenderer spriteRend;
    public Color normalColor;
    public Color hitColor;

    public Color deadNormalColor = new Vector4(1, 1, 1, 1);

    public float lerpTime = 0.75f;

    public Transform bloodPrefab;

    private bool lerpingColor = false;
    public bool isLerpingColor = true;
    private Coroutine lerpCoroutine;


    public LayerMask damageLayerMask;

    public KillTarget stickmanBot;

    public bool isBearingLimb;

    void Awake()
    {
        spriteRend = GetComponent<SpriteRenderer>();
    }


    void OnCollisionEnter2D(Collision2D col)
    {
        int layer = col.gameObject.layer;
        // OR-ing in the layer's bit leaves the mask unchanged only if that bit is already set.
        // Damage is ten times the relative speed, so 4.5 units/s gives 45.
        if(damageLayerMask==(damageLayerMask | 1 << layer))
        HandleDamage(col.relativeVelocity.magnitude * 10, col.contacts[0]);
    }


    IEnumerator lerpColor(float damage)
    {
        lerpingColor = true;
        float t = 0;
        float lerpTimeByOne = 1 / lerpTime;
        // The tint strength is where the damage falls between the two thresholds. With thresholds
        // 20 and 60, damage 40 gives halfway to hitColor. The colour fades there over lerpTime
        // seconds, fades back, and ends exactly on normalColor.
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
        if (isLerpingColor)
        {
            // A running flash is cancelled so that only one coroutine writes the colour. With
            // isLerpingColor off, hits never flash.
            if (lerpingColor && lerpCoroutine != null)
            {
                StopCoroutine(lerpCoroutine);
            }
            lerpCoroutine = StartCoroutine(lerpColor(damage));
        }
    }



    internal void TakeFracture(float damage, ContactPoint2D contact)
    {
        // The ouch sound plays only while the bot still has health.
        if (StickmanLimbsController.slc && stickmanBot && stickmanBot.health>0)
            StickmanLimbsController.slc.PlayOuchSound();

        // Uses the bot's shared timestamp, so several limbs hit in the same moment produce one
        // splash. The splash's right axis is turned to the contact normal, and it is destroyed
        // after 3 seconds.
        if(stickmanBot && stickmanBot.lastBloodTime + stickmanBot.bloodSpawnDelay <= Time.time)
        {
            stickmanBot.lastBloodTime = Time.time;
            Transform blood = Instantiate(bloodPrefab, contact.point, Quaternion.identity);
            blood.rotation= Quaternion.FromToRotation(Vector2.right, contact.normal);
            Destroy(blood.gameObject, 3);
        }
    }

    private void HandleDamage(float damage, ContactPoint2D contact)
    {
        // Damage at or below damageRedThreshold is dropped and never reaches the bot's health.
        if (damage > damageRedThreshold && damage < maxDamageRedThreshold)
        {
            TakeHit(damage, contact);
            if (stickmanBot)
                stickmanBot.HandleDamage(damage);
        }

        else if (damage >= maxDamageRedThreshold)
        {
            TakeFracture(damage, contact);
            if (stickmanBot)
                stickmanBot.HandleDamage(damage);
        }
    }

    void OnJointBreak2D(Joint2D joint)
    {
        // Only limbs flagged as bearing release the pose; stickmanBot must be assigned on them.
        if (isBearingLimb)
        {
            stickmanBot.RemoveSprings();
        }
    }
}
