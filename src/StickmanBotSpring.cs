/*
 * When this object's joint breaks, tells the owning KillTarget to drop its pose springs.
 */
using UnityEngine;

public class StickmanBotSpring : MonoBehaviour
{
    public KillTarget stickmanBot;
    void OnJointBreak2D(Joint2D joint)
    {
        stickmanBot.RemoveSprings();
        Debug.Log("KILL");
    }
}
