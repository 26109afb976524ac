/*
 * A swing whose stick and head stay frozen until something interacts with it; they then become
 * physical and the swing's chain fires.
 */
using UnityEngine;

public class Swing : Interactable {
    public bool waitForConnection;

    public Rigidbody2D support;
    public Rigidbody2D stick;
    public Rigidbody2D head;

    private void Awake() {
        // With waitForConnection the support is made kinematic too; otherwise the support keeps
        // its inspector setting.
        if(waitForConnection) {
            support.isKinematic = true;
            stick.isKinematic = true;
            head.isKinematic = true;
        } else {
            stick.isKinematic = false;
            head.isKinematic = false;
        }
    }

    public void OnStickmanConnect() {
        stick.isKinematic = false;
        head.isKinematic = false;
    }

    /// <summary>
    /// Player and chain interactions are handled alike here.
    /// </summary>
    public override void Interact(bool playerInteraction) {
        OnStickmanConnect();
        ActivateInteractionChain();
    }

    public override void ActivateInteractionChain() {
        base.ActivateInteractionChain();
    }
}
