/*
 * Holds one character's weapon setup and passes weapon visibility and armed state to the
 * MovementController. That controller must be supplied through InjectMovementController before the
 * show, hide or armed calls are used; injection also shows the weapon and parents it to the right
 * hand. The two reparenting methods move the weapon object between hand and holster using the
 * offsets in WeaponInfo, and the left-hand getters supply a target point for the left hand.
 */
using UnityEngine;

public class EquipmentProvider : MonoBehaviour
{
    [System.Serializable]
    public class WeaponInfo
    {
        [SerializeField]
        public GameObject weapon;
        [Tooltip("If IK for left hand is necessary. (for m-16 & modifications)")]
        [SerializeField]
        public Transform weaponLeftHandPosition;
        [Tooltip("If IK for left hand is necessary. (for m-16 & modifications)")]
        [SerializeField]
        public Vector3 weaponLeftHandPositionAdditionTurnR;
        [Tooltip("If IK for left hand is necessary. (for m-16 & modifications)")]
        [SerializeField]
        public Vector3 weaponLeftHandPositionAdditionTurnL;

        [Space(10)]
        [SerializeField]
        public Vector3 posInHand;
        [SerializeField]
        public Vector3 rotationInHandEuler;
        [SerializeField]
        public Vector3 posInHolster;
        [SerializeField]
        public Vector3 rotationInHolsterEuler;
    }

    [SerializeField]
    private bool isArmed;
    /// <summary>
    /// Makes HaveWeapon true even when no weapon object is assigned.
    /// </summary>
    [SerializeField]
    private bool isArmedAnyway;
    [SerializeField]
    private WeaponInfo gun;

    [Space(10)]
    [SerializeField]
    private Transform rightHand;
    [SerializeField]
    private Transform holster;

    private bool isGunInHolster;

    private MovementController movementController;

    public void InjectMovementController(MovementController controller)
    {
        movementController = controller;
        ShowWeapon();
        SetWeaponParentHandFromAnimation();
    }

    public bool HaveWeapon()
    {
        return isArmedAnyway || gun.weapon != null;
    }

    public bool IsArmed()
    {
        return isArmed;
    }

    public void HideWeapon()
    {
        if (HaveWeapon())
        {
            movementController.SetWeaponHidden();
        }
    }

    public void ShowWeapon()
    {
        if (HaveWeapon())
        {
            movementController.SetWeaponInHands();
        }
    }

    public void SetArmed(bool armed)
    {
        isArmed = armed;
        movementController.SetWeaponArmed(armed);
    }

    public Vector3 GetWeaponLeftHandPosition()
    {
        // Returns Vector3.zero when no left-hand transform is set, so callers always get a point.
        if(gun.weaponLeftHandPosition == null)
        {
            return Vector3.zero;
        }
        return gun.weaponLeftHandPosition.position;
    }

    public Vector3 GetWeaponLeftHandPosition(bool turnR)
    {
        if (gun.weaponLeftHandPosition == null)
        {
            return Vector3.zero;
        }
        // The offset depends on facing: turnR adds the right-facing addition, otherwise the left
        // one, in world space.
        return gun.weaponLeftHandPosition.position + (turnR ? gun.weaponLeftHandPositionAdditionTurnR : gun.weaponLeftHandPositionAdditionTurnL);
    }

    public void SetWeaponParentHandFromAnimation()
    {
        if (gun.weapon == null)
            return;
        // The parent is set first because assigning transform.parent keeps the world pose; the
        // local position and rotation then place the weapon in the hand.
        gun.weapon.transform.parent = rightHand;
        gun.weapon.transform.localPosition = gun.posInHand;
        gun.weapon.transform.localRotation = Quaternion.Euler(gun.rotationInHandEuler);
    }

    public void SetWeaponParentHolsterFromAnimation()
    {
        if (gun.weapon == null)
            return;
        gun.weapon.transform.parent = holster;
        gun.weapon.transform.localPosition = gun.posInHolster;
        gun.weapon.transform.localRotation = Quaternion.Euler(gun.rotationInHolsterEuler);
    }
}
