using UnityEngine;

/// <summary>
/// One index of an inventory, made when the inventory is initialized
/// </summary>
public class Slot
{
    public int index;
    public GameObject parentObject;

    private Inventory inventory;

    public Slot(int index, GameObject parentObject, Inventory inventory)
    {
        this.index = index;
        this.parentObject = parentObject;
        this.inventory = inventory;
    }

    public Item GetItem()
    {
        return inventory.inventory[index];
    }

    public Inventory GetInventory()
    {
        return inventory;
    }
}
