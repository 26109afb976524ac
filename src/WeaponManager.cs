/*
 * Hooks two equip methods into the game's lifecycle: EquipStaticWeapon runs once at Start, and
 * EquipPhysicsWeapon runs on each GameManager.OnJump while enabled.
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

    }

    public void EquipStaticWeapon() {

    }
}
