// The scene, as the engine would load it: its objects, their components and inspector values, and
// one line of what a screen would show.
using System.Linq;
using System.Reflection;
using Mirror;
using UnityEngine;
using UnityEngine.UI;

public static class Scene
{
    public static GameObject game, player, walker, sled, storage, lid, cursor;
    /// <summary>
    /// Inventory compares kinds by reference, so only stacks made from the same ItemData object
    /// merge.
    /// </summary>
    public static ItemData wood = new ItemData { name = "Wood", spritePath = "Sprites/Wood", maxStackSize = 8 };
    public static ItemData snowball = new ItemData { name = "Snowball", spritePath = "Sprites/Snowball", maxStackSize = 16 };

    public static void Build()
    {
        // Clears the scene list and both the current and previous key sets, so a second Build
        // starts with no old objects.
        Engine.Reset();
        // Started before any component wakes, since each root object is made switched off and
        // wakes only in the loop below.
        NetworkServer.StartHost();

        // Made first, so that its Start takes its Inventory before Game's Start links it
        cursor = Create("Cursor");
        PlayerCursor playerCursor = cursor.AddComponent<PlayerCursor>();
        cursor.AddComponent<Inventory>();
        playerCursor.icon = cursor.AddComponent<Image>();
        playerCursor.itemCountText = cursor.AddComponent<Text>();

        game = Create("Game");
        Game gameScript = game.AddComponent<Game>();
        gameScript.world = game.AddComponent<World>();
        gameScript.inventoryUIManager = game.AddComponent<InventoryUIManager>();
        gameScript.inventoryUIManager.cursor = playerCursor;

        GameObject ground = Create("Ground");
        ground.transform.position = new Vector3(0, -0.5f, 0);
        // Centred 0.5 below the origin, so its top face lies at y 0 and spans -100 to 100 on x and
        // z.
        ground.AddComponent<BoxCollider>().size = new Vector3(200, 1, 200);

        player = Create("Player");
        player.tag = "Player";
        player.transform.position = new Vector3(0, 0.5f, 0);
        player.AddComponent<Rigidbody>();
        Animator animator = player.AddComponent<Animator>();
        player.AddComponent<NetworkIdentity>();
        player.AddComponent<AuthorityManager>();
        CharacterController controller = player.AddComponent<CharacterController>();
        // A private [SerializeField], set as the engine's serializer sets it
        typeof(CharacterController).GetField("animator", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(controller, animator);
        SnowTrackManager tracks = player.AddComponent<SnowTrackManager>();
        tracks.splatBrushObject = Create("SplatBrush", player);
        tracks.splatBrushObject.AddComponent<ParticleSystem>();
        tracks.staticSplatBrushObject = Create("StaticSplatBrush", player);
        tracks.staticSplatBrushObject.AddComponent<MeshRenderer>();
        gameScript.player = player;

        walker = Create("Walker");
        walker.transform.position = new Vector3(-10, 0.5f, -10);
        walker.AddComponent<Rigidbody>();
        GameObject camera = Create("Main Camera");
        walker.AddComponent<SimplePlayerController>().mainCamera = camera.AddComponent<Camera>();

        sled = Create("Sled");
        sled.transform.position = new Vector3(14, 0.5f, 4);
        // Each frame moves it 4 × 0.02 = 0.08 units, so after 25 frames its x reaches about 16,
        // where World's chunk column 1 begins.
        sled.AddComponent<Rigidbody>().velocity = new Vector3(4, 0, 0);
        sled.AddComponent<NetworkIdentity>();
        sled.AddComponent<AuthorityManager>().enableWithAuthority.Add(Create("Sled Light", sled));

        storage = Create("Storage");
        storage.transform.position = new Vector3(2, 0.5f, 2);
        storage.AddComponent<BoxCollider>();
        storage.AddComponent<Outline>();
        Inventory storageInventory = storage.AddComponent<Inventory>();
        StorageContainer container = storage.AddComponent<StorageContainer>();
        lid = Create("Lid", storage);
        lid.AddComponent<Outline>();
        lid.AddComponent<ChildInteractable>().parent = container;

        // The host is started; the scene is switched on, Game first so that the others find it
        foreach (GameObject root in new[] { game, ground, player, camera, walker, sled, storage, cursor })
        {
            // Each root runs Awake and then OnEnable for each component in the order they were
            // added, then does the same for its children; Start waits for the first Engine.Frame.
            root.SetActive(true);
        }

        storageInventory.InitializeInventory(6, "Storage", storage);
        // These calls run after activation because SetItem uses the Game that Inventory.Awake
        // finds. An Item with no slot fills an empty slot whole and takes from nowhere. Moving
        // slot 2 onto slot 0 later would move min(3, 8 − 7) = 1 wood.
        storageInventory.AddItemAtIndex(new Item(wood, 7), 0);
        storageInventory.AddItemAtIndex(new Item(snowball, 16), 1);
        storageInventory.AddItemAtIndex(new Item(wood, 3), 2);
    }

    /// <summary>
    /// Root objects start switched off, so AddComponent runs no Awake yet. A child keeps activeSelf
    /// but waits for its parent, and is placed at the parent's origin.
    /// </summary>
    static GameObject Create(string name, GameObject parent = null)
    {
        GameObject obj = new GameObject(name);
        if (parent == null)
        {
            obj.SetActive(false);
        }
        else
        {
            obj.transform.SetParent(parent.transform);
            obj.transform.localPosition = new Vector3();
        }
        return obj;
    }

    /// <summary>
    /// Vectors print with two decimals, as (0.00, 0.50, 0.00); the heading is the y Euler angle
    /// rounded to whole degrees.
    /// </summary>
    public static string Describe()
    {
        // "(full)" is added when the count text's colour equals Color.yellow, compared field by
        // field.
        PlayerCursor hand = cursor.GetComponent<PlayerCursor>();
        InventoryUIManager ui = game.GetComponent<InventoryUIManager>();
        Transform camera = walker.GetComponent<SimplePlayerController>().mainCamera.transform;
        // With no parent, parent?.name is null, and the concatenation prints nothing after "in".
        string line = "Player " + player.transform.position + " facing " + player.transform.rotation.eulerAngles.y.ToString("F0")
            + (player.GetComponent<SnowTrackManager>().staticSplatBrushObject.activeSelf ? " tracks" : " no tracks")
            + " | Walker " + walker.transform.position + " camera " + camera.position
            + " | Sled " + sled.transform.position + " in " + sled.transform.parent?.name
            + " | hand " + (hand.IsHoldingItem() ? hand.itemCountText.text + " " + hand.GetItem().internalData.name
                + (hand.itemCountText.color.Equals(Color.yellow) ? " (full)" : "") : "empty");
        // Null until some OpenInventory call, so the inventory part is left out until then.
        if (ui.openInventory != null)
        {
            // Views that OpenInventory switched off are skipped. An empty slot gives an entry like
            // "[Slot 3: ]" because UpdateSlotUI disabled its count text.
            line += " | " + ui.openInventory.inventoryName + ":" + string.Concat(ui.slots.Where(s => s.isActiveAndEnabled)
                .Select(s => " [" + s.name + ": " + (s.countText.enabled ? s.countText.text + " " + s.item.internalData.name : "") + "]"));
        }
        return line;
    }
}
