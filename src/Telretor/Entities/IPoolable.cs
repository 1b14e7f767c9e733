namespace Telretor.Entities
{
    /// <summary>
    /// Marks a prefab whose type gets a pool of its own (PoolsManager).
    /// </summary>
    public interface IPoolable
    {
    }
}
