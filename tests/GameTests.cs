/*
 * Runs xUnit checks against the example game scene. The constructor rebuilds the scene and runs
 * one frame. Each test then drives more frames through Engine.Frame, passing a target object, a
 * button number (0 for left click, 1 for right click) and held key names, and reads component
 * state back. The static helpers look up the cursor, the storage's Inventory, its items and its
 * slot views anew on every call, so they always see the current scene. The inventory tests rely on
 * the storage starting with 7 wood in slot 0, 16 snowballs in slot 1 and 3 wood in slot 2.
 */
using System;
using System.IO;
using System.Reflection;
using Mirror;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in keeps one scene for the process
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test runs in the example's scene, after its first frame
public class GameTests
{
    /// <summary>
    /// xUnit creates a new instance for each test, so every test starts from a freshly built scene
    /// after one frame with nothing targeted and button -1.
    /// </summary>
    public GameTests()
    {
        Scene.Build();
        Engine.Frame(null, -1);
    }

    static PlayerCursor Hand => Scene.cursor.GetComponent<PlayerCursor>();
    static Inventory Storage => Scene.storage.GetComponent<Inventory>();
    static Item InStorage(int index) => Storage.inventory[index];
    /// <summary>
    /// Slot views are found by the name "Slot " plus the index, and an index with no view gives
    /// null, as slot 6 does.
    /// </summary>
    static GameObject SlotView(int index) => GameObject.Find("Slot " + index);

    /// <summary>
    /// Holds the same keys for each of the count frames, with no target and button -1.
    /// </summary>
    static void Frames(int count, params string[] keys)
    {
        for (int i = 0; i < count; i++)
        {
            Engine.Frame(null, -1, keys);
        }
    }

    /// <summary>
    /// A right click on the storage object opens its inventory, which creates the slot views the
    /// helpers find.
    /// </summary>
    static void OpenStorage() => Engine.Frame(Scene.storage, 1);

    [Fact]
    public void PlayerWalksAlongTheWorldAxesAndTurns()
    {
        Rigidbody body = Scene.player.GetComponent<Rigidbody>();
        Animator animator = Scene.player.GetComponent<Animator>();
        Frames(50, "d");
        // The third argument rounds both values to three decimal places before comparing them.
        Assert.Equal(5f, body.velocity.x, 3);
        Assert.Equal(0f, body.velocity.z, 3);
        Assert.True(Scene.player.transform.position.x > 4.5f);
        Assert.InRange(Scene.player.transform.rotation.eulerAngles.y, 85f, 90f);
        Assert.Equal(0, animator.GetInteger("MoveDirection"));

        Frames(1, "w", "left shift");
        // Shift scales the walk speed of 5 by 1.5, giving 7.5, and ctrl below halves it, so
        // walking backward gives -2.5.
        Assert.Equal(7.5f, body.velocity.z, 3);
        Assert.True(animator.GetBool("IsSprinting"));
        Frames(1, "s", "left ctrl");
        Assert.Equal(-2.5f, body.velocity.z, 3);
        Assert.True(animator.GetBool("IsCrouching"));
    }

    [Fact]
    public void SpaceJumpsOnTheGroundOnly()
    {
        Rigidbody body = Scene.player.GetComponent<Rigidbody>();
        Frames(1, "w", "space");
        Assert.Equal(5f, body.velocity.y);
        Assert.Equal(5f, body.velocity.z, 3);

        body.velocity = new Vector3();
        Scene.player.transform.position = new Vector3(0, 5, 0);
        // An empty frame runs at the raised position before space is held, and no jump follows.
        Frames(1);
        Frames(1, "space");
        Assert.Equal(0f, body.velocity.y);
    }

    [Fact]
    public void WalkerMovesWithItsCamera()
    {
        Rigidbody body = Scene.walker.GetComponent<Rigidbody>();
        Transform camera = Scene.walker.GetComponent<SimplePlayerController>().mainCamera.transform;
        Frames(10, "w", "d", "left shift");
        // Holding w and d moves diagonally, so each component is 0.70710677 times 15, where 15 is
        // the speed of 10 scaled by 1.5 for shift, as the single a frame below shows.
        Assert.Equal(15 * 0.70710677f, body.velocity.x, 3);
        Assert.Equal(15 * 0.70710677f, body.velocity.z, 3);
        // The camera follows at an offset of 15 up and 20 back, and its pitch of atan(15 / 20),
        // about 36.87 degrees, looks down at the walker.
        Assert.True(Vector3.Distance(Scene.walker.transform.position + new Vector3(0, 15, -20), camera.position) < 0.001f);
        Assert.InRange(camera.rotation.eulerAngles.x, 36.8f, 36.9f);

        Frames(1, "a");
        Assert.Equal(-10f, body.velocity.x, 3);
        Assert.Equal(0f, body.velocity.z, 3);
    }

    [Fact]
    public void HostTakesAuthorityAndDisablingHandsItOff()
    {
        NetworkIdentity identity = Scene.sled.GetComponent<NetworkIdentity>();
        GameObject light = GameObject.Find("Sled Light");
        Assert.True(identity.hasAuthority);
        Assert.True(light.activeSelf);

        Scene.sled.SetActive(false);
        // Disabling the sled clears its client connection.
        Assert.Null(identity.connectionToClient);

        // Without host priority, the local player's connection asks for it
        Scene.sled.GetComponent<AuthorityManager>().hostPriority = false;
        light.SetActive(false);
        Scene.sled.SetActive(true);
        Assert.True(identity.hasAuthority);
        Assert.True(light.activeSelf);

        // Disabling the player does not take its authority away.
        Scene.player.SetActive(false);
        Assert.True(Scene.player.GetComponent<NetworkIdentity>().hasAuthority);
    }

    [Fact]
    public void SledGoesUnderEachChunkItCrosses()
    {
        Assert.Equal("Chunk 0, 0", Scene.sled.transform.parent.name);
        Frames(30);
        Assert.Equal("Chunk 1, 0", Scene.sled.transform.parent.name);
        // 16.48 lies past 16, the edge of chunk 0 along x.
        Assert.Equal(16.48f, Scene.sled.transform.position.x, 3);
    }

    [Fact]
    public void ChunkCoordinatesFloorNegativePositions()
    {
        World world = Scene.game.GetComponent<World>();
        // Chunks are 16 units wide and coordinates are floored: -0.5 gives -1, -16.5 gives -2 and
        // -16 gives -1, while 15.9 stays in 0.
        Assert.Equal(new ChunkCoord(-1, 0), world.GetChunkCoordFromVector3(new Vector3(-0.5f, 0, 15.9f)));
        Assert.Equal(new ChunkCoord(-2, -1), world.GetChunkCoordFromVector3(new Vector3(-16.5f, 0, -16f)));
        Assert.Equal("Chunk -2, -1", world.GetChunkFromCoord(new ChunkCoord(-2, -1)).name);
        // A coordinate with no chunk in the scene gives null.
        Assert.Null(world.GetChunkFromCoord(new ChunkCoord(4, 0)));
    }

    [Fact]
    public void TracksShowOnTheGroundAndStopInTheAir()
    {
        SnowTrackManager tracks = Scene.player.GetComponent<SnowTrackManager>();
        ParticleSystem brush = tracks.splatBrushObject.GetComponent<ParticleSystem>();
        Assert.True(brush.isPlaying);
        Assert.True(tracks.staticSplatBrushObject.activeSelf);

        // Lifting the player off the ground stops the moving brush and hides the static one.
        Scene.player.transform.position = new Vector3(0, 5, 0);
        Frames(1);
        Assert.False(brush.isPlaying);
        Assert.False(tracks.staticSplatBrushObject.activeSelf);

        // A manager given only a static brush still runs through a frame and leaves
        // splatBrushObject null.
        GameObject rock = new GameObject("Rock");
        SnowTrackManager rockTracks = rock.AddComponent<SnowTrackManager>();
        rockTracks.staticSplatBrushObject = new GameObject("Rock Brush");
        rockTracks.staticSplatBrushObject.AddComponent<MeshRenderer>();
        Frames(1);
        Assert.Null(rockTracks.splatBrushObject);
    }

    [Fact]
    public void SplatBrushAlphaSetsTheStaticBrushColour()
    {
        SnowTrackManager tracks = Scene.player.GetComponent<SnowTrackManager>();
        tracks.SetSplatBrushAlpha(0.25f);
        Assert.Equal(0.25f, tracks.staticSplatBrushObject.GetComponent<MeshRenderer>().material.color.a);
    }

    [Fact]
    public void HandPicksUpPlacesSplitsSwapsAndDrops()
    {
        OpenStorage();
        // A left click on slot 0 takes all 7 wood into the hand.
        Engine.Frame(SlotView(0), 0);
        Assert.Equal("7", Hand.itemCountText.text);
        Assert.True(InStorage(0).IsNull());

        // A right click on an empty slot places one item, and the left click after it places the
        // other 6, making 7.
        Engine.Frame(SlotView(3), 1);
        Assert.Equal(1, InStorage(3).instanceData.count);
        Engine.Frame(SlotView(3), 0);
        Assert.Equal(7, InStorage(3).instanceData.count);
        Assert.False(Hand.IsHoldingItem());

        // A right click on a slot with an empty hand takes half rounded up: 7 gives 4 to the hand
        // and leaves 3.
        Engine.Frame(SlotView(3), 1);
        Assert.Equal(4, Hand.GetItem().instanceData.count);
        Assert.Equal(3, InStorage(3).instanceData.count);

        // A left click on a slot of another kind swaps the stacks, so the hand gets the 16
        // snowballs and slot 1 gets the 4 wood. The count turns yellow at 16, the snowball stack
        // maximum.
        Engine.Frame(SlotView(1), 0);
        Assert.Equal("16", Hand.itemCountText.text);
        Assert.Equal(Color.yellow, Hand.itemCountText.color);
        Assert.Equal(Scene.wood, InStorage(1).internalData);
        Assert.Equal("4", SlotView(1).GetComponent<Text>().text);

        // With nothing targeted, a right click drops one item and a left click drops the rest,
        // spawning a Snowball at the player.
        Engine.Frame(null, 1);
        Assert.Equal("15", Hand.itemCountText.text);
        Assert.Equal(Color.white, Hand.itemCountText.color);
        Engine.Frame(null, 0);
        Assert.False(Hand.IsHoldingItem());
        Assert.False(Hand.itemCountText.enabled);
        Assert.Equal(Scene.player.transform.position, GameObject.Find("Snowball").transform.position);
    }

    [Fact]
    public void AddItemAtIndexStacksToMaxAndSwapsOnlyWhenAsked()
    {
        Storage.AddItemAtIndex(InStorage(0), 4);
        Assert.Equal(7, InStorage(4).instanceData.count);
        Assert.True(InStorage(0).IsNull());

        // Wood stacks to 8, so only 1 of slot 2's 3 moves onto the 7.
        Storage.AddItemAtIndex(InStorage(2), 4);
        Assert.Equal(8, InStorage(4).instanceData.count);
        Assert.Equal(2, InStorage(2).instanceData.count);

        // With swap set to false, stacks of different kinds stay where they are, while the default
        // below swaps them whole.
        Storage.AddItemAtIndex(InStorage(1), 2, 1, false);
        Assert.Equal(Scene.wood, InStorage(2).internalData);
        Assert.Equal(16, InStorage(1).instanceData.count);

        Storage.AddItemAtIndex(InStorage(1), 2, 1);
        Assert.Equal(Scene.snowball, InStorage(2).internalData);
        Assert.Equal(16, InStorage(2).instanceData.count);
        Assert.Equal(Scene.wood, InStorage(1).internalData);
        Assert.Equal(2, InStorage(1).instanceData.count);
    }

    [Fact]
    public void HoverTakesWorldObjectsWithinInteractRangeOnly()
    {
        // hoveredObject is private, so the test reads it through reflection.
        FieldInfo hovered = typeof(PlayerCursor).GetField("hoveredObject", BindingFlags.NonPublic | BindingFlags.Instance);
        Engine.Frame(Scene.storage, -1);
        Assert.Equal(Scene.storage, hovered.GetValue(Hand));

        Engine.Frame(null, -1);
        // The empty frame above clears the earlier hover. Moving the player 10 units away then
        // puts the storage out of interact range, so hovering it again sets nothing.
        Scene.player.transform.position = new Vector3(10, 0.5f, 0);
        Engine.Frame(Scene.storage, -1);
        Assert.Null(hovered.GetValue(Hand));
    }

    [Fact]
    public void PutBackItemsStayInTheirSlot()
    {
        OpenStorage();
        Engine.Frame(SlotView(0), 0);
        // The right click puts one wood back into slot 0, and the left click on nothing drops the
        // 6 still held.
        Engine.Frame(SlotView(0), 1);
        Engine.Frame(null, 0);
        Assert.False(Hand.IsHoldingItem());
        Assert.Equal(1, InStorage(0).instanceData.count);

        Engine.Frame(SlotView(2), 0);
        // PutItemBack returns the 3 taken from slot 2 to that slot.
        Hand.PutItemBack();
        Assert.False(Hand.IsHoldingItem());
        Assert.Equal(3, InStorage(2).instanceData.count);
    }

    [Fact]
    public void RightClickOnStorageOpensItsInventory()
    {
        OpenStorage();
        Assert.Equal(Storage, Scene.game.GetComponent<InventoryUIManager>().openInventory);
        Assert.Equal("7", SlotView(0).GetComponent<Text>().text);
        // Layer 5 is Unity's built-in UI layer.
        Assert.Equal(5, SlotView(5).layer);
        Assert.Null(SlotView(6));
    }

    [Fact]
    public void LeftClickOnStoragePutsTheHeldStackIn()
    {
        OpenStorage();
        Engine.Frame(SlotView(1), 0);
        // A left click on the storage object itself puts the 16 snowballs back in, landing in slot
        // 1 here.
        Engine.Frame(Scene.storage, 0);
        Assert.False(Hand.IsHoldingItem());
        Assert.Equal(16, InStorage(1).instanceData.count);

        // A full storage keeps what does not fit in the hand
        Engine.Frame(SlotView(2), 0);
        for (int i = 2; i < 6; i++)
        {
            Storage.AddItemAtIndex(new Item(Scene.snowball, 16), i);
        }
        // With slots 2 to 5 full, only slot 0's 7 wood can take more, so it fills to 8 and the
        // hand keeps 2 of its 3.
        Scene.storage.GetComponent<StorageContainer>().OnLeftClick();
        Assert.Equal(8, InStorage(0).instanceData.count);
        Assert.Equal("2", Hand.itemCountText.text);
    }

    [Fact]
    public void LidHandsHoverAndClicksToItsStorage()
    {
        Outline outline = Scene.storage.GetComponent<Outline>();
        // A right click on the lid opens the storage's inventory, and hovering the lid outlines
        // the storage.
        Engine.Frame(Scene.lid, 1);
        Assert.True(outline.enabled);
        Assert.Equal(Storage, Scene.game.GetComponent<InventoryUIManager>().openInventory);
        Engine.Frame(null, -1);
        Assert.False(outline.enabled);

        StringWriter log = new StringWriter();
        // The message is read from the console output, so that output is captured here.
        Console.SetOut(log);
        // A lid with no parent logs the message instead of passing the hover on.
        Scene.lid.GetComponent<ChildInteractable>().parent = null;
        Engine.Frame(Scene.lid, -1);
        Assert.Contains("Parent object is null", log.ToString());
    }
}
