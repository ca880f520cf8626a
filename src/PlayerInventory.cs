/*
 * Holds the local player's inventory slots and handles item pick-up and slot selection. Trigger
 * callbacks remember a touched pick-up item and show a prompt. PlayerInputs then calls
 * AddToInventory, which either tops up a held weapon of the same category, fills the first empty
 * slot, or applies a health item, and finally sends the item's PickItem RPC to the master client.
 * Selecting a slot sends ActivateWeapon or DeactivateWeapon to all clients so PlayerWeapon shows
 * the same state everywhere.
 */
using UnityEngine;

public class PlayerInventory : PlayerBase {

    public InventorySlot[] InventorySlots;
    /// <summary>
    /// Array index of the last selected slot, which UpdateSelectedSlotUI refreshes after each shot.
    /// </summary>
    private int CurrentSelectedSlot;

    [Header("Slot States")]
    public Sprite SlotDefault;
    public Sprite SlotSelected;

    #region temp variables
    InventoryItem tempItem;
    public UnityEngine.UI.Text InventoryMessage;
    public InventoryItem m_tempItem { get { return tempItem; } }
    #endregion
    private void Start()
    {
        if (PhotonView.isMine)
        {
            // Only the owner gathers its slots; remote copies keep whatever the inspector
            // assigned.
            InventorySlots = GetComponentsInChildren<InventorySlot>();
        }
    }

    /// <summary>
    /// slotIndex is 1-based, so SelectSlot(2) selects index 1 and deselects all other slots. An
    /// out-of-range index deselects every slot and leaves CurrentSelectedSlot unchanged.
    /// </summary>
    public void SelectSlot(int slotIndex)
    {
        for (int i = 0; i < InventorySlots.Length; i++)
        {
            if(i == slotIndex - 1)
            {
                bool state = InventorySlots[i].SelectSlot(SlotSelected);
                // Stays -1 when the slot reports false, in which case SelectSlotCallback
                // deactivates instead of using the ID.
                int weaponID = -1;
                if (state)
                {
                    weaponID = InventorySlots[i].ItemSlot.Weapon.WeaponID;
                }
                CurrentSelectedSlot = i;
                SelectSlotCallback(state, weaponID);
            }
            else
            {
                InventorySlots[i].DeselectSlot(SlotDefault);
            }
        }
    }

    public void UpdateSelectedSlotUI()
    {
        if (PhotonView.isMine)
        {
            InventorySlots[CurrentSelectedSlot].UpdateSlotUI();
        }
    }

    void SelectSlotCallback(bool state, int weaponID)
    {
        if(state)
        {
            //activatingslot
            PhotonView.RPC("ActivateWeapon", PhotonTargets.All, weaponID);
        }
        else
        {
            //Deactivate active weapon
            PhotonView.RPC("DeactivateWeapon", PhotonTargets.All);
        }
    }

    /// <summary>
    /// Requires tempItem to be set, which PlayerInputs checks before calling.
    /// </summary>
    public void AddToInventory()
    {
        if (tempItem.ItemType.Equals(InventoryItem.ItemTypes.NonConsumeable))
        {

            bool AmmoUpdate = true;
            // First pass: a held weapon of the same category only gains ammo. Weapons[ItemID - 1]
            // shows ItemID is 1-based, like PlayerWeapon's IDs.
            for (int i = 0; i < InventorySlots.Length; i++)
            {
                if (InventorySlots[i].ItemSlot.Weapon != null)
                {
                    if (InventorySlots[i].ItemSlot.Weapon.WeaponCategory == tempItem.ItemCategory)
                    {
                        PlayerWeapon.Weapons[tempItem.ItemID - 1].AddAmmo(tempItem.ItemAmount);
                        InventorySlots[i].UpdateSlotUI();
                        AmmoUpdate = false;
                        break;
                    }
                }
            }

            if(AmmoUpdate)
            {
                // Second pass: the first empty slot receives the weapon, with the item's ammo
                // added.
                for (int i = 0; i < InventorySlots.Length; i++)
                {
                    if (InventorySlots[i].ItemSlot.Weapon == null)
                    {
                        PlayerWeapon.Weapons[tempItem.ItemID - 1].AddAmmo(tempItem.ItemAmount);
                        InventorySlots[i].ItemSlot.Weapon = PlayerWeapon.Weapons[tempItem.ItemID - 1];
                        InventorySlots[i].UpdateSlotUI();
                        AmmoUpdate = false;
                        break;
                    }
                }
                //No free slot and no weapon of this category: the item stays where it is
                if (AmmoUpdate)
                {
                    return;
                }
            }
        }
        else
        {
            //Add item
            PlayerHealth.IncreaseHealth(tempItem.ItemAmount);
        }

        // Reached only when the item was used. Clearing the reference makes a second press just
        // clear the prompt.
        tempItem.GetComponent<PhotonView>().RPC("PickItem", PhotonTargets.MasterClient);
        tempItem = null;
    }

    private void OnTriggerEnter(Collider col)
    {
        if(PhotonView.isMine && col.gameObject.CompareTag("PickUp"))
        {
            // A PickUp-tagged collider without an InventoryItem clears the prompt instead.
            tempItem = col.gameObject.GetComponent<InventoryItem>();
            if (tempItem != null)
            {
                EnablePickUp();
            }
            else
            {
                DisablePickUp();
            }
        }
    }

    private void OnTriggerExit(Collider col)
    {
        // Leaving any pick-up trigger clears the held item, even while another pick-up still
        // overlaps.
        if (PhotonView.isMine && col.gameObject.CompareTag("PickUp"))
        {
            DisablePickUp();
        }
    }

    public void DisablePickUp()
    {
        if(tempItem != null)
        {
            tempItem = null;
        }
        if (InventoryMessage.text != string.Empty)
        {
            InventoryMessage.text = string.Empty;
        }
    }

    void EnablePickUp()
    {
        // The prompt shows the item's category name.
        InventoryMessage.text = "Pick Up : " + tempItem.ItemCategory.ToString();
    }
}
