/// <summary>
/// A chunk's place in the world's grid of chunks
/// </summary>
public struct ChunkCoord
{
    public int x;
    public int z;

    public ChunkCoord(int x, int z)
    {
        this.x = x;
        this.z = z;
    }
}
