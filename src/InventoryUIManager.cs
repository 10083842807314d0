/*
 * OpenInventory records the inventory as openInventory and adds slot views under this object until
 * there are as many as the inventory has slots. It then binds each used view to its Slot and the
 * cursor, and lets the inventory redraw them. Views are kept for reuse: opening a 6-slot inventory
 * after a 10-slot one switches views 6 to 9 off instead of removing them.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the open inventory, one InventorySlot per slot, on the UI layer
/// </summary>
public class InventoryUIManager : MonoBehaviour
{
    public PlayerCursor cursor;
    public Inventory openInventory;
    public List<InventorySlot> slots = new List<InventorySlot>();

    public void OpenInventory(Inventory inventory)
    {
        Debug.Log("(InventoryUI) Opening: " + inventory.inventoryName);
        openInventory = inventory;

        while (slots.Count < inventory.slots.Length)
        {
            GameObject slotObject = new GameObject("Slot " + slots.Count);
            slotObject.layer = 5;
            slotObject.transform.SetParent(transform);
            slotObject.AddComponent<Image>();
            slotObject.AddComponent<Text>();
            slots.Add(slotObject.AddComponent<InventorySlot>());
        }

        for (int i = 0; i < slots.Count; i++)
        {
            slots[i].gameObject.SetActive(i < inventory.slots.Length);
            if (i < inventory.slots.Length)
            {
                slots[i].cursor = cursor;
                slots[i].slot = inventory.slots[i];
            }
        }
        inventory.UpdateInventoryUI();
    }
}
