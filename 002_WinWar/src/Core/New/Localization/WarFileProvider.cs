/*
 * Serves localized resources from one data file at LANG/ResourcePath: Init checks that the file
 * exists, Setup opens it through ResourceProc, and GetResource extracts each resource by id.
 */
namespace WinWar.Core.New.Localization
{
    using System.IO;

    internal class WarFileProvider : LocalResProvider
    {
        public WarFileProvider()
        {

        }

        public override WarStream GetResource(int resourceId)
        {
            return ResourceProc.ExtractResource(resourceId);
        }

        public override bool HasResource(int resourceId)
        {
            // Reports every id as present without looking at the file.
            return true;
        }

        public override bool Init()
        {
            return File.Exists(Path.Combine(ParamsContainer.V_CUR_DIRECTORY, "LANG", this.ResourcePath));
        }

        public override void Setup()
        {
            ResourceProc.w_OpenDataFile(Path.Combine(ParamsContainer.V_CUR_DIRECTORY, "LANG", this.ResourcePath));
        }
    }
}
