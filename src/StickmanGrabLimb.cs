/*
 * Reports its joint breaking to the limbs controller by grabLimbID. In the editor, it draws that
 * grab slot's radius around its offset anchor.
 */
using UnityEngine;

public class StickmanGrabLimb : MonoBehaviour
{
    public StickmanLimbsController slc;
    public int grabLimbID;
    void OnJointBreak2D(Joint2D joint)
    {
        Debug.Log("JOINT BROKEN");
        slc.RemoveGrabConnection(grabLimbID);
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.white;
        Gizmos.DrawWireSphere(transform.position + transform.TransformVector(slc.grabLimbs[grabLimbID].anchorOffset),slc.grabRadius);
    }
}
