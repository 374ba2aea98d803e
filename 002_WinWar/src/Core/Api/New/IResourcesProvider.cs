/*
 * Loads a resource by id, either returning a WarStream or filling one the caller passes.
 */
namespace WinWar.Core.Api.New
{
    public interface IResourcesProvider
    {
        WarStream GetResource(int resourceId);

        void GetResource(WarStream stream, int resourceId);
    }
}
