/*
 * Manages the weapons under the player's WeaponContainer and performs firing. Weapon IDs are
 * 1-based positions in the Weapons array. The owner switches weapons through the ActivateWeapon
 * and DeactivateWeapon RPCs sent by PlayerInventory, and OnPhotonSerializeView also streams
 * CurrentWeaponID to remote copies. FireWeapon, called from PlayerInputs, spends ammo at the
 * weapon's fire rate and raycasts from the screen centre. It damages bots directly or networked
 * players by RPC, and plays effects on every client through NetworkFire.
 */
using UnityEngine;

public class PlayerWeapon : PlayerBase, IPunObservable {

    #region </_Weapons_/>
    public WeaponMeta CurrentWeapon;
    /// <summary>
    /// 0 means no weapon; ActivateWeapon can also set -1. This is the value streamed to remote
    /// copies.
    /// </summary>
    public int CurrentWeaponID;
    public WeaponMeta[] Weapons;

    public Animator CrosshairHit;
    #endregion
    #region </_Needed_Components_/>
    public Transform WeaponContainer;
    /// <summary>
    /// Time.time before which the next shot or empty click is ignored.
    /// </summary>
    float nextFireTime;
    AudioSource m_Audio;
    #endregion
    #region </_Seek_/>
    RaycastHit hit;
    Ray ray;
    #endregion

    private void Awake()
    {
        #region </_Audio_/>
        m_Audio = GetComponent<AudioSource>();
        #endregion

        //Weapon Initialization
        Transform[] TransformArray = GetComponentsInChildren<Transform>();
        // A child named WeaponContainer is required, since the search result is used straight
        // away; it replaces any inspector value.
        for (int i = 0; i < TransformArray.Length; i++)
        {
            if (TransformArray[i].name == "WeaponContainer")
            {
                WeaponContainer = TransformArray[i];
                break;
            }
        }
        TransformArray = null;

        // Array order fixes the IDs, so Weapons[0] is weapon 1.
        Weapons = WeaponContainer.GetComponentsInChildren<WeaponMeta>();
        for (int i = 0; i < Weapons.Length; i++)
        {
            Weapons[i].InitWeapon();
        }
    }

    [PunRPC]
    public void ActivateWeapon(int WeaponID)
    {
        // IDs outside 1 to Weapons.Length are ignored, except -1, which clears the animator's
        // weapon state.
        if (WeaponID != -1 && (WeaponID < 1 || WeaponID > Weapons.Length))
        {
            return;
        }

        if(WeaponID == -1)
        {
            PlayerAnimator.m_Animator.SetInteger("WeaponID", 0);
            PlayerAnimator.m_Animator.SetBool("hasWeapon", false);
        }
        else
        {
            CurrentWeapon = Weapons[WeaponID - 1];
            PlayerAnimator.m_Animator.SetInteger("WeaponID", WeaponID);
            PlayerAnimator.m_Animator.SetBool("hasWeapon", true);
        }
        
        // All weapons are hidden first, so only the one activated next stays active.
        ResetWeapons();
        CurrentWeaponID = WeaponID;
        CurrentWeapon.ActivateWeapon();
    }

    void ResetWeapons()
    {
        for (int i = 0; i < Weapons.Length; i++)
        {
            Weapons[i].gameObject.SetActive(false);
        }
    }

    [PunRPC]
    public void DeactivateWeapon()
    {
        if(CurrentWeapon != null)
        {
            ResetWeapons();
            CurrentWeapon = null;
        }

        // The ID and animator are reset even when no weapon was held.
        CurrentWeaponID = 0;
        this.PlayerAnimator.m_Animator.SetInteger("WeaponID", 0);
        PlayerAnimator.m_Animator.SetBool("hasWeapon", false);
    }

    [PunRPC]
    public void StopReload()
    {
        PlayerAnimator.m_Animator.SetBool("IsReloading", false);
    }

    /// <summary>
    /// Only called while CurrentWeapon is set. Example with FireRate 0.1: a shot at Time.time 5.0
    /// sets nextFireTime to 5.1, so the next shot needs a frame after 5.1.
    /// </summary>
    public void FireWeapon()
    {
        if (!CurrentWeapon.isReloading)
        {
            if (CurrentWeapon.CurrentAmmo > 0)
            {
                if (Time.time > nextFireTime)
                {
                    nextFireTime = Time.time;
                    nextFireTime += CurrentWeapon.FireRate;

                    if(!CurrentWeapon.InfiniteAmmo)
                    {
                        CurrentWeapon.CurrentAmmo--;
                    }
                    // Keeps the selected slot's ammo display in step after each shot.
                    PlayerInventory.UpdateSelectedSlotUI();

                    //main seek function
                    ray = PlayerCamera._Camera.ViewportPointToRay(new Vector3(.5f, .5f, 0));
                    // The ray passes through the centre of the player camera's view and stops at
                    // WeaponRange.
                    if(Physics.Raycast(ray,out hit, CurrentWeapon.WeaponRange))
                    {

                        if (hit.transform.CompareTag("Enemy"))
                        {
                            // An Enemy with BotAI takes damage locally. Other Enemy objects need a
                            // PhotonView and get ReceiveDamage on all clients, along with the
                            // shooter's owner ID, the key PUN_NetworkManager uses for kills.
                            if (hit.transform.gameObject.GetComponent<BotAI>())
                            {
                                //offline
                                hit.transform.gameObject.GetComponent<BotAI>().ApplyDamage(CurrentWeapon.WeaponDamage, true);
                            }
                            else
                            {
                                //online
                                PhotonView HitPhotonView = hit.transform.gameObject.GetComponent<PhotonView>();

                                if(HitPhotonView != null)
                                {
                                    HitPhotonView.RPC("ReceiveDamage", PhotonTargets.All, CurrentWeapon.WeaponDamage, PhotonView.ownerId.ToString());
                                    CrosshairHit.SetTrigger("Hit");
                                }
                            }
                        }
                    }

                    // Effects play on every client for each shot, whether or not anything was hit.
                    PhotonView.RPC("NetworkFire", PhotonTargets.All);
                }
            }
            else
            {
                // With nothing loaded, a reload starts only if reserve ammo remains. Otherwise the
                // empty sound plays, paced by the fire rate.
                if (CurrentWeapon.AmmoAmount > 0)
                {
                    CurrentWeapon.isReloading = true;
                }
                // The animator flag is written only when it differs from isReloading.
                if (PlayerAnimator.m_Animator.GetBool("IsReloading") != CurrentWeapon.isReloading)
                {
                    PlayerAnimator.m_Animator.SetBool("IsReloading", CurrentWeapon.isReloading);
                }

                if (Time.time > nextFireTime)
                {
                    nextFireTime = Time.time;
                    nextFireTime += CurrentWeapon.FireRate;

                    if (!CurrentWeapon.isReloading)
                    {
                        m_Audio.PlayOneShot(CurrentWeapon.EmptyClip);
                    }
                }
            }
        }
        else if(CurrentWeapon.isReloading)
        {
            // While reloading, firing only keeps the animator's reload flag in step; isReloading
            // is not cleared in this class.
            if (PlayerAnimator.m_Animator.GetBool("IsReloading") != CurrentWeapon.isReloading)
            {
                PlayerAnimator.m_Animator.SetBool("IsReloading", CurrentWeapon.isReloading);
            }
        }
    }

    /// <summary>
    /// Runs on every client, so it depends on each client's CurrentWeapon being set by the
    /// ActivateWeapon RPC or the streamed weapon ID.
    /// </summary>
    [PunRPC]
    public void NetworkFire()
    {
        //Play Muzzle Particle
        if(CurrentWeapon.MuzzleFlash != null)
        {
            CurrentWeapon.MuzzleFlash.Play();
        }
        //Fire Audio
        m_Audio.PlayOneShot(CurrentWeapon.WeaponFire);
        PlayerAnimator.m_Animator.SetTrigger("Fire");
    }

    /// <summary>
    /// Remote copies change the shown weapon only when the ID changes to a valid value from 1 to
    /// Weapons.Length. A change to 0 or -1 only stores the ID, and hiding the weapon is left to the
    /// DeactivateWeapon RPC.
    /// </summary>
    public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        if(stream.isWriting)
        {
            stream.SendNext(CurrentWeaponID);
        }
        else
        {
            //used to check if the values are up-to-date
            int PreviousWeaponID = CurrentWeaponID;
            //sets the weapon ID from network values
            CurrentWeaponID = (int)stream.ReceiveNext();
            if (CurrentWeaponID != PreviousWeaponID)
            {
                //checks if the weaponID values are not null
                if (CurrentWeaponID != 0 && CurrentWeaponID != -1)
                {
                    //checks if the weapon ID is in the contaner
                    if (CurrentWeaponID >= 1 && CurrentWeaponID <= Weapons.Length)
                    {
                        //resets the weapons
                        ResetWeapons();

                        //activates the weapon from the weapon container
                        Weapons[CurrentWeaponID - 1].gameObject.SetActive(true);
                        //sets the current weapon
                        CurrentWeapon = Weapons[CurrentWeaponID - 1];
                    }
                }
            }
        }
    }
}
