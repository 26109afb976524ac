/*
 * Destroys every spring joint still present in poseSprings, and skips empty entries.
 */
using UnityEngine;

public class StickmanBot : MonoBehaviour
{
    public SpringJoint2D[] poseSprings;
    public void RemoveSprings()
    {
        for (int i = 0; i < poseSprings.Length; i++)
        {
            {
                if (poseSprings[i])
                {
                    Destroy(poseSprings[i]);
                }
            }
        }
    }
}
