using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tracks the players cursor, custom mouse cursor, and contains the item inventory for holding items "in the hand"
/// </summary>
public class PlayerCursor : MonoBehaviour
{
    public GameObject player;
    public Image icon;
    public Text itemCountText;
    public Inventory container;
    public Item placeholder;

    private Vector3 mousePosition;
    private bool mouseIsOnUI;
    private GameObject hoveredObject;

    private Color itemCountColor = Color.white;
    private Color itemCountColorFull = Color.yellow;

    void Start()
    {
        container = GetComponent<Inventory>();
    }

    /// <summary>
    /// Links the cursor to the player and initializes the inventory
    /// </summary>
    public void InitializeContainer()
    {
        if(player == null)
        {
            Debug.LogError("(Cursor) Failed to initialize cursor item container. Player hasn't been set yet.");
            return;
        }

        if(container.Initialized())
        {
            Debug.LogError("(Cursor) Tried to initialize cursor item container that was already initialized.");
            return;
        }

        container.InitializeInventory(1, "Cursor", player.gameObject);
    }

    // Update is called once per frame
    void Update()
    {
        // Screen-space position, so the cursor object follows the mouse in pixels; this only lines
        // up inside a screen-space overlay canvas.
        transform.position = Input.mousePosition;
    }

    void LateUpdate()
    {
        // Nothing is handled until InitializeContainer has run, since GetItem reads slot 0 of the
        // container.
        if(!container.Initialized())
        {
            return;
        }

        if(IsHoldingItem())
        {
            if(Input.GetMouseButtonDown(0))
            {
                // Layer 5 is Unity's built-in UI layer: clicks over UI are left to the slot
                // handlers, so items only drop when the cursor is over the world or over nothing.
                if(hoveredObject == null || hoveredObject.layer != 5)
                {
                    Debug.Log("(Cursor) Attempting to drop item");
                    // -1 drops the whole stack; the slot is then read back into inventory[0] so
                    // the cursor holds whatever Drop left behind.
                    GetItem().Drop(-1, player.transform);
                    container.inventory[0] = GetItem().slot.GetItem();
                    UpdateUI();
                }
            }
            else if(Input.GetMouseButtonDown(1))
            {
                if(hoveredObject == null || hoveredObject.layer != 5)
                {
                    Debug.Log("(Cursor) Attempting to drop one item");
                    // Drops a single item; the rest of the stack stays in the cursor.
                    GetItem().Drop(1, player.transform);
                    container.inventory[0] = GetItem().slot.GetItem();
                    UpdateUI();
                }
            }

        }
    }

    #region OnHover/Clicked events
    /// <summary>
    /// Event handler for when cursor hovers over an interact-able object
    /// </summary>
    /// <param name="obj"></param>
    public void OnHoverItem(GameObject obj)
    {
        if(hoveredObject != obj)
        {
            // UI objects are always accepted; world objects only within PlayerData.interactRange
            // of the player. A new target replaces the old one without an unhover.
            if(obj.layer == 5 || Vector3.Distance(player.transform.position, obj.transform.position) <= PlayerData.interactRange)
            {
                Debug.Log("(Cursor) Hovering on: " + obj.name);
                hoveredObject = obj;
            }
        }
    }

    /// <summary>
    /// Event handler for when cursor stops hovering over an interact-able object
    /// </summary>
    /// <param name="obj"></param>
    public void OnUnHoverItem(GameObject obj)
    {
        // Only clears when the object leaving is the one stored, so an unhover from a stale object
        // cannot clear a newer target.
        if(hoveredObject == obj)
        {
            hoveredObject = null;
        }
    }

    /// <summary>
    /// Event handler for clicking on an InventorySlot with the left mouse button
    /// </summary>
    /// <param name="inventorySlot"></param>
    public void OnLeftClick(InventorySlot inventorySlot)
    {
        //Trying to place an item from inventory to slot
        if(IsHoldingItem())
        {
            Debug.Log("(Cursor) Slot: " + inventorySlot.item.slot.parentObject);
            // Holding takes priority: a click on a filled slot places or swaps rather than picking
            // up.
            PlaceItem(inventorySlot.item.slot);
            return;
        }

        //Trying to pick up an item from inventory slot
        if(inventorySlot.HasItem())
        {
            PickupItem(inventorySlot.item);
            return;
        }
        Debug.Log("(Cursor) Not holding item and item not in destination slot");
    }

    /// <summary>
    /// Event handler for left clicking on an interactable item inventory-less
    /// </summary>
    /// <param name="interactable"></param>
    public void OnLeftClick(Interactable interactable)
    {
        PlaceItem(interactable.GetComponent<Inventory>());
    }

    /// <summary>
    /// Event handler for when right clicking on an inventory slot 
    /// </summary>
    /// <param name="inventorySlot"></param>
    public void OnRightClick(InventorySlot inventorySlot)
    {
        if(IsHoldingItem())
        {
            // A right click while holding places one item at a time.
            PlaceItem(inventorySlot.item.slot, 1);
            return;
        }

        if(inventorySlot.HasItem())
        {
            PickUpHalf(inventorySlot);
        }
    }
    #endregion

    #region Item functions
    /// <summary>
    /// Pickup half of an item from an inventory slot when the player right clicks on it
    /// </summary>
    /// <param name="inventorySlot"></param>
    public void PickUpHalf(InventorySlot inventorySlot)
    {
        //Can't pick up an item while already holding one
        if(IsHoldingItem())
            return;

        //Ceiling not floor to preserve odd items
        int halfCount = inventorySlot.item.instanceData.count / 2 + inventorySlot.item.instanceData.count % 2;

        // Example: a stack of 7 gives 7/2 + 7%2 = 4 to the cursor and leaves 3 in the slot; a
        // stack of 1 is taken whole.
        PickupItem(inventorySlot.item, halfCount);

        //Set placeholder
        if(IsHoldingItem())
            placeholder = inventorySlot.item;

        UpdateUI();
    }

    /// <summary>
    /// Helper function to check if cursor container is currently holding an item
    /// </summary>
    /// <returns></returns>
    public bool IsHoldingItem()
    {
        // IsHoldingItem, GetItem and the click handlers need the container to be initialized
        // first, or inventory[0] has nothing to read.
        return !GetItem().IsNull();
    }

    /// <summary>
    /// Helper function to gather the item the cursor container is holding
    /// </summary>
    /// <returns></returns>
    public Item GetItem()
    {
        return container.inventory[0];
    }

    /// <summary>
    /// Picks up an item and places it in the items inventory container
    /// </summary>
    /// <param name="itemToPickup"></param>
    /// <param name="amount"></param>
    public void PickupItem(Item itemToPickup, int amount = -1)
    {
        if(itemToPickup.IsNull())
        {
            Debug.LogWarning("(Cursor) Tried to pick up null item");
            return;
        }

        if(!itemToPickup.HasSlot())
        {
            Debug.LogError("(Cursor) Tried to pick up item without parent inventory");
            return;
        }

        // The origin slot is saved before the add, because the add can move or empty the item that
        // itemToPickup points to.
        Slot origin = itemToPickup.slot;
        container.AddItemAtIndex(itemToPickup, 0, amount);

        if (!IsHoldingItem())
        {
            Debug.LogError("(Cursor) Error adding item to cursor slot");
            return;
        }

        // Re-read the slot: a partial pickup leaves the remainder there, and a full pickup leaves
        // it empty.
        itemToPickup = origin.GetItem();

        //Create placeholder if needed
        placeholder = itemToPickup;
        // When the slot was emptied, the held item itself becomes the placeholder and points back
        // at the origin slot, so PutItemBack knows where to return it.
        if(itemToPickup.IsNull())
        {
            Debug.Log("(Cursor) Creating placeholder at slot: " + origin.index + " - " + origin.parentObject.name);
            placeholder = GetItem();
            placeholder.instanceData.placeholder = true;
            placeholder.slot = origin;
        }

        //Update visual UI after we pick up item
        origin.GetInventory().UpdateInventoryUI();

        UpdateUI();
    }

    /// <summary>
    /// Places an item within cursor container into destination slot
    /// </summary>
    /// <param name="destinationSlot"></param>
    /// <param name="amount"></param>
    public void PlaceItem(Slot destinationSlot, int amount = -1)
    {
        if (!IsHoldingItem())
        {
            return;
        }

        // -1 means the whole held stack.
        amount = (amount == -1) ? GetItem().instanceData.count : amount;

        destinationSlot.GetInventory().AddItemAtIndex(GetItem(), destinationSlot.index, amount);

        OnItemPlaced();
    }

    /// <summary>
    /// Syncs the placeholder and the UI after the cursor placed an item
    /// </summary>
    private void OnItemPlaced()
    {
        //Check if we are now holding a new item
        if (IsHoldingItem())
        {
            Debug.Log("(Cursor) Placed item from cursor. Holding a new item?");
            if(!placeholder.IsNull() && placeholder.instanceData.placeholder)
            {
                UpdatePlaceholder();
            }
        }
        else
        {
            // The slot is read before the reset, because a new Item() no longer carries the old
            // slot.
            Slot placeholderSlot = placeholder.slot;
            placeholder = new Item();
            placeholderSlot.GetInventory().UpdateInventoryUI();
        }

        //Update visual UI after placing the item
        UpdateUI();
    }

    /// <summary>
    /// Places an item into another background inventory container
    /// </summary>
    /// <param name="inventory"></param>
    /// <param name="amount"></param>
    public void PlaceItem(Inventory inventory, int amount = -1)
    {
        if (!IsHoldingItem() || inventory == null)
        {
            return;
        }

        // Slot after slot without swapping; what does not fit stays in the hand.
        int keep = (amount == -1) ? 0 : GetItem().instanceData.count - amount;
        for (int i = 0; i < inventory.inventory.Length && GetItem().instanceData.count > keep; i++)
        {
            inventory.AddItemAtIndex(GetItem(), i, GetItem().instanceData.count - keep, false);
        }

        OnItemPlaced();
    }

    /// <summary>
    /// Attempts to put item back in it's original slot
    /// </summary>
    public void PutItemBack()
    {
        if (IsHoldingItem())
        {
            // Without an origin slot there is nowhere to return the item.
            if(!placeholder.HasSlot())
            {
                Debug.LogError("(Cursor) Tried to place item back in original destination without a placeholder item");
                return;
            }

            if(!placeholder.IsNull())
            {
                // An empty placeholder slot is cleared first so the real item can go in at that
                // index.
                if (placeholder.instanceData.placeholder && placeholder.slot.GetItem().IsNull())
                {
                    placeholder.GetInventory().RemoveItem(placeholder.slot.index);
                }
                placeholder.GetInventory().AddItemAtIndex(GetItem(), placeholder.slot.index, -1, false);
            }
            else
            {
                Debug.LogError("(Cursor) Missing placeholder?");
                return;
            }

            // Anything the origin slot could not take is dropped into the world rather than kept
            // in the cursor.
            if(IsHoldingItem())
            {
                GetItem().Drop();
            }
            
            RemovePlaceholder();
            UpdateUI();
        }   
    }
    #endregion

    #region Update Cursor and Visual UI
    /// <summary>
    /// Update cursor visual UI to represent the item it's holding
    /// </summary>
    public void UpdateUI()
    {
        if(IsHoldingItem())
        {
            icon.enabled = true;
            itemCountText.enabled = true;
            icon.sprite = (Sprite)Resources.Load(GetItem().internalData.spritePath, typeof(Sprite));
            itemCountText.text = GetItem().instanceData.count.ToString();

            // The count turns yellow once the stack reaches maxStackSize.
            itemCountText.color = (GetItem().instanceData.count < GetItem().internalData.maxStackSize) ? itemCountColor : itemCountColorFull;
        }
        else
        {
            icon.sprite = null;
            icon.enabled = false;
            itemCountText.enabled = false;

            //Remove placeholder if the item was put back and we're no longer holding an item in cursor container
            if (!placeholder.IsNull() && placeholder.instanceData.placeholder)
            {
                // When the hand empties while a placeholder still marks the origin slot, that
                // marker is removed so the slot does not show a ghost item.
                placeholder.slot.GetInventory().RemoveItem(placeholder.slot.index);
            }
            placeholder = new Item();
        }


    }

    /// <summary>
    /// Helper function to sync the placeholder with the item the cursor is holding
    /// </summary>
    private void UpdatePlaceholder()
    {
        if(!IsHoldingItem() || placeholder.IsNull())
        {
            return;
        }

        //Copy the held item's data onto the placeholder
        if(!placeholder.IsNull() && placeholder.instanceData.placeholder)
        {
            placeholder.internalData = GetItem().internalData;
        }

        placeholder.GetInventory().UpdateInventoryUI();
    }

    /// <summary>
    /// Removes the placeholder from the original destination inventory slot
    /// </summary>
    public void RemovePlaceholder()
    {
        // The inventory is read before the reset so its UI can still be refreshed.
        Inventory placeholderInventory = placeholder.GetInventory();
        placeholder = new Item();
        placeholderInventory.UpdateInventoryUI();
    }

    /// <summary>
    /// Only the flag changes; the placeholder reference stays so PutItemBack can still find the
    /// slot.
    /// </summary>
    public void SetPlaceholderSlotFilled()
    {
        if(!placeholder.IsNull())
        {
            placeholder.instanceData.placeholder = false;
        }
        
    }

    public void SetPlaceholderSlotNotFilled()
    {
        if(!placeholder.IsNull())
        {
            placeholder.instanceData.placeholder = true;
        }
    }
    #endregion
}
