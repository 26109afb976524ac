using UnityEngine;

public class StickmanBotSpring : MonoBehaviour
{
    public StickmanBot stickmanBot;
    void OnJointBreak2D(Joint2D joint)
    {
        stickmanBot.RemoveSprings();
        Debug.Log("KILL");
    }
}
