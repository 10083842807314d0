using UnityEngine;

/// <summary>
/// A stack of items in an inventory slot. A value: a copy (the cursor's placeholder) changes
/// without touching the item in the slot.
/// </summary>
public struct Item
{
    public ItemData internalData;
    public ItemInstanceData instanceData;
    public Slot slot;

    public Item(ItemData internalData, int count, Slot slot = null)
    {
        this.internalData = internalData;
        instanceData = new ItemInstanceData { count = count };
        this.slot = slot;
    }

    public bool IsNull()
    {
        return internalData == null || instanceData.count <= 0;
    }

    public bool HasSlot()
    {
        return slot != null;
    }

    public Inventory GetInventory()
    {
        return slot.GetInventory();
    }

    /// <summary>
    /// Takes amount (-1 for all) out of the slot and leaves it in the world at the dropper's
    /// position, or the slot owner's
    /// </summary>
    public void Drop(int amount = -1, Transform dropper = null)
    {
        Item current = slot.GetItem();
        if (current.IsNull())
        {
            return;
        }
        amount = (amount == -1 || amount > current.instanceData.count) ? current.instanceData.count : amount;

        GameObject dropped = new GameObject(current.internalData.name);
        dropped.transform.position = (dropper == null ? slot.parentObject.transform : dropper).position;
        Debug.Log("(Item) Dropped " + amount + " " + dropped.name + " at " + dropped.transform.position);
        slot.GetInventory().TakeItem(slot.index, amount);
    }
}

/// <summary>
/// The kind of an item, shared by all its stacks
/// </summary>
public class ItemData
{
    public string name;
    public string spritePath;
    public int maxStackSize = 1;
}

/// <summary>
/// What belongs to one stack: its count, and whether it only marks a slot for the cursor
/// </summary>
public struct ItemInstanceData
{
    public int count;
    public bool placeholder;
}
