/*
 * A chained interactable that frees its joint body and starts the hinge motor, but only when
 * another link triggers it rather than the player.
 */
using UnityEngine;

public class GiantWheel : Interactable {

    public Rigidbody2D jointRb;
    public HingeJoint2D joint;

    public override void Interact(bool playerInteraction) {
        base.Interact(playerInteraction);
        if(!playerInteraction) {
            jointRb.isKinematic = false;
            joint.useMotor = true;
        }
    }

    public override void ActivateInteractionChain() {
        base.ActivateInteractionChain();
    }
}
