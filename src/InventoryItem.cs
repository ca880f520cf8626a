/*
 * Sets up a pickup when it appears: a NonConsumeable item reads the WeaponMeta in its children and
 * gives it a random ammo count, and picking it up removes it over the network.
 */
using UnityEngine;

public class InventoryItem : MonoBehaviour {

  public enum ItemTypes {Consumeable, NonConsumeable};
  public ItemTypes ItemType;
  public int ItemID = 0;
  public WeaponMeta.WeaponCategories ItemCategory;
  public int ItemAmount;
  [HideInInspector]
  public WeaponMeta Meta;

  void Start() {
    if (ItemType.Equals(ItemTypes.NonConsumeable)) {
      Meta = GetComponentInChildren<WeaponMeta>();
      // The integer Random.Range excludes its upper bound, so a ClipSize of 10 gives 10 to 29.
      ItemAmount = Random.Range(Meta.ClipSize, Meta.ClipSize * 3);
      // A ClipSize of -1 marks the weapon as having infinite ammo, and 999 is stored as its count.
      if (Meta.ClipSize == -1) {
        Meta.AmmoAmount = 999;
        Meta.InfiniteAmmo = true;
      } else {
        Meta.AmmoAmount = ItemAmount;
      }
    }
  }

  [PunRPC]
  public void PickItem() {
    PhotonNetwork.Destroy(gameObject);
  }
}
