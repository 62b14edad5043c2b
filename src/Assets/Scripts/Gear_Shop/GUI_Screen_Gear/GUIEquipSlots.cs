/*
 * Keeps one pooled cartridge in each equip slot and shows or hides it as global ITEM_EQUIPPED and
 * ITEM_UNEQUIPPED messages arrive. Initialize must run first: it builds the cartridges and
 * subscribes, and any slot index out of range is logged and ignored.
 */
using IXVELIX;
using IXVELIX.Messages;
using IXVELIX.ObjectPooling;
using UnityEngine;

public class GUIEquipSlots : MonoBehaviour,IInitialize
{
    [SerializeField]
    private GameObject[] equipSlots = null;

    [SerializeField] private bool cartridgesAreSwapable;

    GUIEquippableCartridge[] equippableCartridges;
    [SerializeField] private float scaleFactor = 1;
    [SerializeField] private float verticalOffset = 1;

    public void Initialize()
    {
        // Sized to equipSlots so that a message's slot index addresses both arrays.
        this.equippableCartridges = new GUIEquippableCartridge[equipSlots.Length];

        MSGer.AddListener<MSGS.ITEM_EQUIPPED>(this.EquipItem);
        MSGer.AddListener<MSGS.ITEM_UNEQUIPPED>(this.UnEquipItem);

        for (int i = 0; i < this.equippableCartridges.Length; i++)
        {
           var cartridge = ObjectPoolHandler.Get<GUIEquippableCartridge>("GUI_EQUIP_CARTRIDGE");
           cartridge.transform.SetParent(this.equipSlots[i].transform,false);
           // Multiplies whatever scale the pooled object already has.
           cartridge.transform.localScale *= scaleFactor;
           cartridge.gameObject.GetComponent<RectTransform>().anchoredPosition = Vector3.zero + Vector3.up * verticalOffset;
           this.equippableCartridges[i] = cartridge;
           cartridge.isSwapable = this.cartridgesAreSwapable;
        }

    }


    public void EquipItem(MSGS.ITEM_EQUIPPED msg)
    {
        if (WithinBounds(msg.slot))
        {
            equippableCartridges[msg.slot].Item = msg.item;
            this.equippableCartridges[msg.slot].gameObject.SetActive(true);
        }
    }

   /// <summary>
   /// Only hides the cartridge; its Item stays assigned until the next equip in that slot.
   /// </summary>
   public void UnEquipItem(MSGS.ITEM_UNEQUIPPED msg)
    {
        if (WithinBounds(msg.slot))
        {
            this.equippableCartridges[msg.slot].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Logs the bad index with the array size, then returns false so the caller skips the slot.
    /// </summary>
    bool WithinBounds(int idx)
    {
        if (equippableCartridges.WithinBounds(idx))
            return true;
        Debug.LogError("Out of bounds: idx "+idx+", array size " +equippableCartridges.Length);
        return false;
    }
}
