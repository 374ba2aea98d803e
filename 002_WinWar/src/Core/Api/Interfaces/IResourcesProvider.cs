namespace WinWar.Core.Api.Interfaces
{
    /// <summary>
    /// Reads the typed resources of the open data file.
    /// </summary>
    public interface IResourcesProvider
    {
        s_Font w_ExtractFont(int resourceId);
    }
}
