/*
 * Draws one inventory slot from the weapon it holds: the icon, and the ammo text shown as
 * "AmmoAmount/CurrentAmmo" or "∞". With no weapon the slot is blanked. Selecting or deselecting a
 * slot only swaps the frame sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class InventorySlot : MonoBehaviour {

	[System.Serializable]
  public class Slot {
    public WeaponMeta Weapon;
    public Image SlotImage;
    public Image WeaponIcon;
    public Text AmmoAmount;
  }

  public Slot ItemSlot;

  void Start() {
    ResetSlot();
  }

  public void UpdateSlotUI() {
    if (ItemSlot.Weapon != null) {
      ItemSlot.WeaponIcon.sprite = ItemSlot.Weapon.WeaponIcon;
      ItemSlot.WeaponIcon.enabled = true;
      if (ItemSlot.Weapon.InfiniteAmmo) {
        ItemSlot.AmmoAmount.text = "∞";
      } else {
        ItemSlot.AmmoAmount.text = ItemSlot.Weapon.AmmoAmount.ToString() + "/" + ItemSlot.Weapon.CurrentAmmo.ToString();
      }
    } else
      ResetSlot();
  }

  /// <summary>
  /// Highlights the slot whether or not it holds a weapon, and returns true only when a weapon is
  /// present.
  /// </summary>
  public bool SelectSlot(Sprite selectedState) {
    ItemSlot.SlotImage.sprite = selectedState;
    if (ItemSlot.Weapon == null)
      return false;

    return true;
  }

  public void DeselectSlot(Sprite defaultState) {
    ItemSlot.SlotImage.sprite = defaultState;
  }

  void ResetSlot() {
    ItemSlot.WeaponIcon.sprite = null;
    ItemSlot.WeaponIcon.enabled = false;
    ItemSlot.AmmoAmount.text = string.Empty;
  }
}
