/*
 * An interactable with only the base behaviour: interacting fires its chain.
 */
using UnityEngine;

public class GrabPoint : Interactable {

    public override void Interact(bool playerInteraction) {
        base.Interact(playerInteraction);
    }

    public override void ActivateInteractionChain() {
        base.ActivateInteractionChain();
    }
}
