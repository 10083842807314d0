using UnityEngine;

/// <summary>
/// The game's root object ("Game"): the world, the local player and the inventory UI
/// </summary>
public class Game : MonoBehaviour
{
    public World world;
    public GameObject player;
    public InventoryUIManager inventoryUIManager;

    // Runs after the cursor's Start took its Inventory
    void Start()
    {
        inventoryUIManager.cursor.player = player;
        inventoryUIManager.cursor.InitializeContainer();
    }
}
