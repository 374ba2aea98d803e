/*
 * Serves localized resources as separate files, mapping each resource id to a file name under the
 * LANG folder of the current directory plus ResourcePath. HasResource checks both the map and the
 * disk, and GetResource reads the whole file into a WarStream.
 */
namespace WinWar.Core.New.Localization
{
    using System.Collections.Generic;
    using System.IO;

    class MultiFilesProvider : LocalResProvider
    {
        private Dictionary<int, string> _resources;

        public MultiFilesProvider(Dictionary<int, string> resources)
        {
            this._resources = resources;
            // A value of -1 ranks this provider ahead of any provider left at the field default of
            // 0, since lower values mean higher priority.
            this.Priority = -1;
            this.ResourcePath = string.Empty;
        }

        public override WarStream GetResource(int resourceId)
        {
            // An id that is absent from the map throws KeyNotFoundException here, so HasResource
            // should be checked first.
            return new WarStream(File.ReadAllBytes(Path.Combine(ParamsContainer.V_CUR_DIRECTORY, "LANG", this.ResourcePath, this._resources[resourceId])));
        }

        public override bool HasResource(int resourceId)
        {
            if (!this._resources.ContainsKey(resourceId))
            {
                return false;
            }

            var path = Path.Combine(ParamsContainer.V_CUR_DIRECTORY, "LANG", this.ResourcePath, this._resources[resourceId]);
            if (File.Exists(Path.Combine(path)))
            {
                return true;
            }

            return false;
        }

        public override bool Init()
        {
            return true;
        }

        public override void Setup()
        {
        }
    }
}
