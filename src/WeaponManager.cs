/*
 * Puts an instance of weaponPrefab in the stickman's right hand (RARM2): EquipStaticWeapon in the
 * static stickman's hand once at Start, and EquipPhysicsWeapon in the physics model's hand on each
 * GameManager.OnJump while enabled.
 */
using UnityEngine;

public class WeaponManager : MonoBehaviour {
    public static WeaponManager instance;
    public Transform weaponPrefab;

    private void Awake() {
        instance = this;
    }

    private void Start() {
        EquipStaticWeapon();
    }

    private void OnEnable() {
        GameManager.OnJump += EquipPhysicsWeapon;
    }

    private void OnDisable() {
        GameManager.OnJump -= EquipPhysicsWeapon;
    }

    public void EquipPhysicsWeapon() {
        Transform hand = StickmanLimbsController.slc.GetLimb((short)StickmanLimbsController.Limbs.RARM2).transform;
        Instantiate(weaponPrefab, hand.position, hand.rotation).SetParent(hand);
    }

    public void EquipStaticWeapon() {
        Transform hand = StickmanStateMachine.instance.limbs[(short)StickmanLimbsController.Limbs.RARM2].transform;
        Instantiate(weaponPrefab, hand.position, hand.rotation).SetParent(hand);
    }
}
