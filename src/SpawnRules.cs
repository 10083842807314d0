using UnityEngine;

/*
 * Custom spawn rules using tags
 * 
 * Spawn rules for placing objects in the world. Height, spawn rules and relationships to other objects
 * 
 */
[System.Serializable]
public class SpawnRules
{
    /// <summary>
    /// Heights are in world units; -1 values appear to mean no limit, going by the defaults.
    /// </summary>
    public float minHeight = 22; // Start height for generic object spawn
    public float maxHeight = -1; // End height for generic object spawn
    
    public float maxSlope = 0.5f; // Slope for generic object placement and creation
    public float minSlope = 0;    // Minimum slope for generic object placement
    public bool spawnNormal = false;

    public float scale = 0.5f;    // Attribute for generic object placement controlling scale of objects
    public float density = 0.25f; // Attribute for generic object placement controlling density of "clumps" of objects
    /// <summary>
    /// Ranges from 0 to 1; higher values keep spawned objects farther from each other.
    /// </summary>
    public float threshold = 0.6f; // Value between 0-1, higher means more distance spawned objects from themselves

    public float minDistanceWater = -1; // Min distance to spawn fish or water stuff
    public float maxDistanceWater = -1; // Max distance to spawn fish or water stuff
    public bool ignoreSpawnRelations;
    public SpawnRelation[] spawnRelations;

}

[System.Serializable]
public class SpawnRelation
{
    /// <summary>
    /// Matched against object tags.
    /// </summary>
    public string prefabType;       // Tag name
    /// <summary>
    /// When set, this relation blocks spawning; otherwise the distances act as a requirement.
    /// </summary>
    public bool cannotSpawn;        // Set bool for cannot spawn 
    public float minDistance = -1;
    public float maxDistance = -1;
}
