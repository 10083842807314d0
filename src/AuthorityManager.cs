/*
 * Moves Mirror client authority for a networked object between connections and keeps moving
 * objects parented under the chunk they occupy. On enable, a server with hostPriority gives
 * authority to connection 0; otherwise the local player's connection asks through CmdRequestAuth.
 * SetAuth swaps ownership on the server and tells the new and previous owners, who toggle the
 * enableWithAuthority objects to match. When the owner disables the object, the server clears
 * authority and asks every client to request it again.
 */
using System.Collections.Generic;
using UnityEngine;
using Mirror;

public class AuthorityManager : NetworkBehaviour
{
    /// <summary>
    /// Found by name in Awake; supplies the world for chunk lookups and the local player for
    /// authority requests.
    /// </summary>
    private Game game;
    private NetworkIdentity networkId;
    /// <summary>
    /// Chunk last applied by RpcMoveChunks; Update compares against it to detect a chunk crossing.
    /// </summary>
    private ChunkCoord coord;

    private bool canChangeAuth = true;
    public bool hostPriority = true;
    public bool canBeAssignedToChunk = true;
    public List<GameObject> enableWithAuthority = new List<GameObject>();
    /// <summary>
    /// Objects without a Rigidbody count as static and send no chunk moves from Update.
    /// </summary>
    private bool positionIsStatic = true;

    void Awake() {
        game = GameObject.Find("Game").GetComponent<Game>();
        networkId = GetComponent<NetworkIdentity>();
        positionIsStatic = GetComponent<Rigidbody>() == null;
    }

    void Start() {
        // Set in Start, so an OnEnable that runs before Start still sees the default true.
        canChangeAuth = gameObject.tag != "Player";
        EnableDisableObject();
    }

    void Update() {
        // Only the owning side of a movable object tracks its chunk.
        if (positionIsStatic || !hasAuthority || !canChangeAuth || !canBeAssignedToChunk) {
            return;
        }
        ChunkCoord newCoord = game.world.GetChunkCoordFromVector3(transform.position);
        // Also resends while unparented, so the move is retried each frame until a chunk object
        // exists.
        if (!newCoord.Equals(coord) || transform.parent == null) {
            CmdMoveChunks(newCoord);
        }
    }

    void OnEnable() {
        EnableDisableObject();
        if (game == null || !canChangeAuth) {
            return;
        }
        // Gives authority straight to connection 0, the host.
        if (isServer && hostPriority) {
            CmdSetAuth(NetworkServer.connections[0]);
            return;
        }
        // The command ignores authority, so a client that does not own the object can still send
        // this request.
        CmdRequestAuth(game.player.GetComponent<NetworkIdentity>().connectionToClient);
    }

    void OnDisable() {
        if (!canChangeAuth) {
            return;
        }
        if (hasAuthority) {
            CmdAssignNewAuthority();
        }
    }

    [Command(ignoreAuthority = true)]
    void CmdRequestAuth(NetworkConnectionToClient connection) {
        Debug.Log("(SyncPositionScript) Requesting auth from: " + connection?.ToString());
        // Grants in two cases: the request comes from connection 0 while the object is active on
        // the server, or the object is inactive there and has no owner; other requests are
        // dropped.
        if ((connection == NetworkServer.connections[0] && isActiveAndEnabled) || (!isActiveAndEnabled && networkId.connectionToClient == null)) {
            Debug.Log("(SyncPositionScript) Pre-setting auth to: " + connection?.ToString());
            SetAuth(connection);
        }
    }

    [Command(ignoreAuthority = true)]
    void CmdSetAuth(NetworkConnectionToClient connection) {
        if (!hostPriority || !NetworkServer.connections.TryGetValue(0, out NetworkConnectionToClient hostConnection) || connection != hostConnection) {
            return;
        }
        SetAuth(connection);
    }

    [Server]
    void SetAuth(NetworkConnectionToClient connection) {
        // Captured before removal so the old owner can be told it lost authority.
        NetworkConnectionToClient previousConnection = networkId.connectionToClient;
        networkId.RemoveClientAuthority();
        networkId.AssignClientAuthority(connection);
        TargetOnChangeAuthority(connection, true);
        if (previousConnection != null) {
            TargetOnChangeAuthority(previousConnection, false);
        }
    }

    [TargetRpc]
    void TargetOnChangeAuthority(NetworkConnection connection, bool hasAuth) {
        foreach (GameObject obj in enableWithAuthority) {
            obj.SetActive(hasAuth);
        }
    }

    void EnableDisableObject() {
        foreach (GameObject obj in enableWithAuthority) {
            // Syncs local children with the current authority at Start and on each enable.
            obj.SetActive(hasAuthority);
        }
    }

    [Command(ignoreAuthority = true)]
    void CmdAssignNewAuthority() {
        networkId.RemoveClientAuthority();
        // Every client that still has the object enabled asks again, and CmdRequestAuth decides
        // which request wins.
        RpcForceRequestAuth();
    }

    [ClientRpc]
    void RpcForceRequestAuth() {
        if (isActiveAndEnabled) {
            CmdRequestAuth(game.player.GetComponent<NetworkIdentity>().connectionToClient);
        }
    }

    [Command]
    void CmdMoveChunks(ChunkCoord newCoord) {
        GameObject chunkObject = game.world.GetChunkFromCoord(newCoord);
        // With no chunk object at newCoord nothing is sent and coord stays the same, so the
        // owner's Update keeps retrying.
        if (chunkObject != null) {
            RpcMoveChunks(newCoord, chunkObject);
        }
    }

    [ClientRpc]
    void RpcMoveChunks(ChunkCoord coord, GameObject chunkObject) {
        transform.SetParent(chunkObject.transform);
        // Recording coord on every client stops the owner's Update from resending once the move
        // has landed.
        this.coord = coord;
    }
}
