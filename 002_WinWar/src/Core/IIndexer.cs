namespace WinWar.Core
{
    /// <summary>
    /// Read and write access by index.
    /// </summary>
    public interface IIndexer<T>
    {
        T this[int index] { get; set; }
    }
}
