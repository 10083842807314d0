using UnityEngine;

/// <summary>
/// A container of item stacks, one per slot
/// </summary>
public class Inventory : MonoBehaviour
{
    public Item[] inventory;
    public Slot[] slots;
    public string inventoryName;

    private Game game;

    void Awake()
    {
        game = GameObject.Find("Game").GetComponent<Game>();
    }

    public bool Initialized()
    {
        return slots != null;
    }

    public void InitializeInventory(int size, string name, GameObject owner)
    {
        inventoryName = name;
        inventory = new Item[size];
        slots = new Slot[size];
        for (int i = 0; i < size; i++)
        {
            slots[i] = new Slot(i, owner, this);
            inventory[i] = new Item(null, 0, slots[i]);
        }
    }

    /// <summary>
    /// Moves up to amount (-1 for all) of the item into index and takes it out of the item's own
    /// slot. The same kind tops up to maxStackSize; another kind trades places with the whole stack
    /// when swap is set, else nothing moves.
    /// </summary>
    public void AddItemAtIndex(Item item, int index, int amount = -1, bool swap = true)
    {
        if (item.IsNull())
        {
            return;
        }
        amount = (amount == -1 || amount > item.instanceData.count) ? item.instanceData.count : amount;
        Item target = inventory[index];

        if (!target.IsNull() && target.internalData != item.internalData)
        {
            if (!swap || !item.HasSlot())
            {
                return;
            }
            Item whole = item.slot.GetItem();
            SetItem(index, whole.internalData, whole.instanceData.count);
            item.GetInventory().SetItem(item.slot.index, target.internalData, target.instanceData.count);
            return;
        }

        int moved = target.IsNull() ? amount : System.Math.Min(amount, item.internalData.maxStackSize - target.instanceData.count);
        if (moved <= 0)
        {
            return;
        }
        SetItem(index, item.internalData, target.instanceData.count + moved);
        if (item.HasSlot())
        {
            item.GetInventory().TakeItem(item.slot.index, moved);
        }
    }

    /// <summary>
    /// Takes amount out of the stack at index
    /// </summary>
    public void TakeItem(int index, int amount)
    {
        SetItem(index, inventory[index].internalData, inventory[index].instanceData.count - amount);
    }

    public void RemoveItem(int index)
    {
        SetItem(index, null, 0);
    }

    public void UpdateInventoryUI()
    {
        foreach (InventorySlot inventorySlot in game.inventoryUIManager.slots)
        {
            if (inventorySlot.isActiveAndEnabled && inventorySlot.slot.GetInventory() == this)
            {
                inventorySlot.UpdateSlotUI();
            }
        }
    }

    private void SetItem(int index, ItemData internalData, int count)
    {
        inventory[index] = new Item(internalData, count, slots[index]);

        // The cursor's placeholder is told when the slot it marks is filled or emptied
        PlayerCursor cursor = game.inventoryUIManager.cursor;
        if (cursor.placeholder.slot == slots[index])
        {
            if (inventory[index].IsNull())
            {
                cursor.SetPlaceholderSlotNotFilled();
            }
            else
            {
                cursor.SetPlaceholderSlotFilled();
            }
        }
        UpdateInventoryUI();
    }
}
