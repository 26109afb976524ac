/*
 * Tracks one bot's health. Each damage report lowers it and tints the head toward deadHeadColor.
 * At zero the head is blown off once: pose springs are removed, a particle spawns, the head is
 * detached, every limb is retuned to bleed more easily, and the kill goes to the game manager if
 * one exists.
 */
using UnityEngine;

public class KillTarget : MonoBehaviour
{

    public SpringJoint2D[] poseSprings;
    public StickmanBotLimb[] limbs;

    public float health;
    public float maxHealth;
    private bool headIsBlownUp;
    private bool springsRemoved;

    public SpriteRenderer head;
    public Transform headBlowParticle;

    public Color startHeadColor = new Vector4(1, 1, 1, 1);
    public Color deadHeadColor = new Vector4(1, 1, 1, 1);

    /// <summary>
    /// Shared by all of this bot's limbs, which read and write it so that blood spawns at most once
    /// per bloodSpawnDelay seconds across the whole body.
    /// </summary>
    [HideInInspector] public float lastBloodTime = 0;
    public float bloodSpawnDelay = 0.25f;

    void Awake()
    {
        health = maxHealth;
    }

    public void RemoveSprings()
    {
        // The flag makes repeated calls from limbs, breaking springs or BlowHead destroy the
        // springs only once.
        if (!springsRemoved)
        {
            for (int i = 0; i < poseSprings.Length; i++)
            {
                if (poseSprings[i])
                {
                    Destroy(poseSprings[i]);
                }
            }
            springsRemoved = true;
        }
    }

    public void HandleDamage(float damage)
    {
        // Health stays within 0 to maxHealth. For example, with maxHealth 100 and health 75, the
        // head sits 0.25 of the way to the dead colour; a further hit of 80 clamps health to 0 and
        // blows the head.
        health = Mathf.Clamp(health - damage, 0, maxHealth);
        if (health>0)
        {
            head.color = Color.Lerp(startHeadColor, deadHeadColor, (maxHealth - health) / maxHealth);
        }

        else
        {
            // Health stays at zero after death, so this flag stops later hits from blowing the
            // head again.
            if(!headIsBlownUp)
            BlowHead();
        }
    }

    public void BlowHead()
    {
        headIsBlownUp = true;
        if (!springsRemoved)
        {
            RemoveSprings();
        }
        Transform newParticle = Instantiate(headBlowParticle, head.transform.position, Quaternion.identity);
        // Removing the limb script and hinge lets the head fall free and stop reporting damage.
        Destroy(head.GetComponent<StickmanBotLimb>());
        Destroy(head.GetComponent<HingeJoint2D>());
        Destroy(newParticle.gameObject,3);

        // After death, hits above 50 flash the limb and hits of 60 or more bleed.
        for (int i = 0; i < limbs.Length; i++)
        {
            limbs[i].normalColor = limbs[i].deadNormalColor;
            limbs[i].damageRedThreshold = 50;
            limbs[i].maxDamageRedThreshold = 60;
            limbs[i].fractureThreshold = 61;
        }


        if(KillerGameManager.instance)
        KillerGameManager.instance.HandleKill(this);
    }
}
