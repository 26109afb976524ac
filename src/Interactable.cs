/*
 * Base for level objects. Interacting triggers each linked object as a non-player interaction,
 * depth-first, so links must not form a cycle.
 */
using UnityEngine;

public class Interactable : MonoBehaviour, IInteractable {
    public Interactable[] interactionChain;
    public virtual void Interact(bool playerInteraction) {
        ActivateInteractionChain();
    }

    public virtual void ActivateInteractionChain() {
        for(int i = 0; i < interactionChain.Length; i++) {
            interactionChain[i].Interact(false);
        }
    }
}
