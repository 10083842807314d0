using UnityEngine;
using Mirror;

/// <summary>
/// Storage container example for opening storage inventory on right click
/// </summary>
public class StorageContainer : Interactable
{
    protected override void Start()
    {
        base.Start();
        
    }

    protected override void Update()
    {
        base.Update();
    }

    #region Left/Right Clicked functions
    /// <summary>
    /// Overwrite interactable left clicked with storage container specific
    /// </summary>
    public override void OnLeftClick()
    {
        // Sent to the cursor's Interactable overload, which puts the held stack in this inventory.
        game.inventoryUIManager.cursor.OnLeftClick(this);
    }


    /// <summary>
    /// Logic and event handler for when interactable is right clicked
    /// </summary>
    public override void OnRightClick()
    {
        // A right click opens the storage inventory.
        OpenInventory();
    }
    #endregion
}
