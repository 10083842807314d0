// Stand-in for the Mirror networking library, not Mirror: one process plays the host. Commands and
// Rpcs are plain calls, connections[0] is the host's own, and an object is under the host's
// authority where its connectionToClient is the host's.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Mirror
{
    public class NetworkConnection
    {
        public int connectionId;
        public override string ToString() => "connection(" + connectionId + ")";
    }

    public class NetworkConnectionToClient : NetworkConnection { }

    public static class NetworkServer
    {
        public static Dictionary<int, NetworkConnectionToClient> connections = new Dictionary<int, NetworkConnectionToClient>();
        public static bool active;

        public static void StartHost()
        {
            connections.Clear();
            connections[0] = new NetworkConnectionToClient();
            active = true;
        }
    }

    public class NetworkIdentity : MonoBehaviour
    {
        public NetworkConnectionToClient connectionToClient { get; private set; }
        public bool hasAuthority => connectionToClient != null && NetworkServer.connections.TryGetValue(0, out NetworkConnectionToClient host) && connectionToClient == host;

        public bool AssignClientAuthority(NetworkConnectionToClient connection)
        {
            if (connectionToClient != null)
            {
                Debug.LogError("(NetworkIdentity) " + name + " already has an owner");
                return false;
            }
            connectionToClient = connection;
            return true;
        }

        public void RemoveClientAuthority()
        {
            connectionToClient = null;
        }
    }

    public class NetworkBehaviour : MonoBehaviour
    {
        public bool hasAuthority => GetComponent<NetworkIdentity>()?.hasAuthority == true;
        /// <summary>
        /// True on every behaviour once StartHost has run, whether or not its object was spawned;
        /// Mirror's isServer holds only for objects spawned on an active server.
        /// </summary>
        public bool isServer => NetworkServer.active;
    }

    public class CommandAttribute : Attribute { public bool ignoreAuthority; }
    public class ClientRpcAttribute : Attribute { }
    public class TargetRpcAttribute : Attribute { }
    public class ServerAttribute : Attribute { }
    public class SyncVarAttribute : Attribute { }
}
