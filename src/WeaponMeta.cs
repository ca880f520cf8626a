/*
 * Holds one weapon's ammo, stats and effects. InitWeapon fills the clip and hides the weapon.
 * Update does nothing until isReloading is set, then after ReloadTime seconds moves reserve rounds
 * into the clip. The owner of the nearest PhotonView at or above the weapon then sends StopReload
 * to all.
 */
using UnityEngine;

public class WeaponMeta : MonoBehaviour
{
    public enum WeaponCategories { Pistol, Rifle, Shotgun, Sniper }

    public int WeaponID;
    public WeaponCategories WeaponCategory;
    public Sprite WeaponIcon;

    [Header("Ammo")]
    public int ClipSize;
    public int CurrentAmmo;
    public int AmmoAmount;
    public bool InfiniteAmmo;
    public bool isReloading;

    [Header("Stats")]
    public float FireRate;
    public float WeaponRange;
    public float WeaponDamage;
    public float ReloadTime = 1.5f;

    [Header("Effects")]
    public AudioClip EmptyClip;
    public AudioClip WeaponFire;
    public ParticleSystem MuzzleFlash;

    private float reloadTimer;

    public void InitWeapon()
    {
        CurrentAmmo = ClipSize;
        gameObject.SetActive(false);
    }

    public void ActivateWeapon()
    {
        gameObject.SetActive(true);
    }

    public void AddAmmo(int amount)
    {
        AmmoAmount += amount;
    }

    void Update()
    {
        if (!isReloading)
        {
            return;
        }
        reloadTimer += Time.deltaTime;
        if (reloadTimer >= ReloadTime)
        {
            reloadTimer = 0f;
            // With a clip of 30, 12 loaded and 10 in reserve, rounds is min(18, 10) = 10, leaving
            // 22 loaded and 0 in reserve.
            int rounds = Mathf.Min(ClipSize - CurrentAmmo, AmmoAmount);
            CurrentAmmo += rounds;
            AmmoAmount -= rounds;
            isReloading = false;

            PhotonView view = GetComponentInParent<PhotonView>();
            // Only the owning client sends the RPC, so each reload yields one StopReload for
            // everyone.
            if (view != null && view.isMine)
            {
                view.RPC("StopReload", PhotonTargets.All);
            }
        }
    }
}
