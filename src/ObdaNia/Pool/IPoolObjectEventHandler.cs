namespace ObdaNia.Pool
{
    /// <summary>
    /// Hooks that PoolObject calls: Initialize on every Get, Release after the object has been
    /// deactivated.
    /// </summary>
    public interface IPoolObjectEventHandler
    {
        void Initialize();
        void Release();
    }
}
