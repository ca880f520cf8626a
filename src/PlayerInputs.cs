/*
 * Each frame, reads the cross-platform axes and buttons for the locally owned, living player into
 * public fields that PlayerMovement reads. Fire and pick-up are handled here: holding Fire1 fires
 * the current weapon, and pressing Fire2 takes the item in range or clears the pick-up prompt.
 */
using UnityEngine.EventSystems;
using UnityStandardAssets.CrossPlatformInput;
using UnityEngine;

public class PlayerInputs : PlayerBase {

    public float Horizontal;
    public float Vertical;
    public bool isSprinting;
    public bool isJumping;
    public bool isFiring;
    public bool isPicking;
    public bool isDead;


    void Update () {
		// Remote copies never read input, so their fields keep their defaults.
		if(PhotonView.isMine && !isDead)
        {
            GetInputs();
        }
	}

    void GetInputs()
    {
        Horizontal = CrossPlatformInputManager.GetAxis("Horizontal");
        Vertical = CrossPlatformInputManager.GetAxis("Vertical");
        // Fire3 is sprint. Fire2 uses GetButtonDown so a pick-up happens once per press, while the
        // other buttons report their held state every frame.
        isSprinting = CrossPlatformInputManager.GetButton("Fire3");
        isJumping = CrossPlatformInputManager.GetButton("Jump");
        isFiring = CrossPlatformInputManager.GetButton("Fire1");
        isPicking = CrossPlatformInputManager.GetButtonDown("Fire2");


        if (isFiring)
        {
            //check if a weapon is on CurrentWepon > fire that weapon
            if (PlayerWeapon.CurrentWeapon != null)
            {
                PlayerWeapon.FireWeapon();
            }
        }

        if(isPicking)
        {
            if(PlayerInventory.m_tempItem != null)
            {
                PlayerInventory.AddToInventory();
                PlayerInventory.DisablePickUp();
            }
            else if(PlayerInventory.m_tempItem == null)
            {
                PlayerInventory.DisablePickUp();
            }
        }
    }
}
