using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The world's chunks: square areas of chunkSize, each with an object that moving objects go under
/// </summary>
public class World : MonoBehaviour
{
    public int chunkSize = 16;
    // Chunks made on each side of the origin, along x and z
    public int worldSizeInChunks = 4;

    private Dictionary<ChunkCoord, GameObject> chunks = new Dictionary<ChunkCoord, GameObject>();

    void Awake()
    {
        for (int x = -worldSizeInChunks; x < worldSizeInChunks; x++)
        {
            for (int z = -worldSizeInChunks; z < worldSizeInChunks; z++)
            {
                GameObject chunk = new GameObject("Chunk " + x + ", " + z);
                chunk.transform.SetParent(transform);
                chunk.transform.position = new Vector3(x * chunkSize, 0, z * chunkSize);
                chunks.Add(new ChunkCoord(x, z), chunk);
            }
        }
    }

    public ChunkCoord GetChunkCoordFromVector3(Vector3 position)
    {
        return new ChunkCoord(Mathf.FloorToInt(position.x / chunkSize), Mathf.FloorToInt(position.z / chunkSize));
    }

    /// <summary>
    /// The chunk's object, or null outside the world
    /// </summary>
    public GameObject GetChunkFromCoord(ChunkCoord coord)
    {
        return chunks.TryGetValue(coord, out GameObject chunk) ? chunk : null;
    }
}
