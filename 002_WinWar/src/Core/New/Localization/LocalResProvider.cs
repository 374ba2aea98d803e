/*
 * Defines a localized resource source that says whether an id exists, returns its bytes as a
 * WarStream, and has Init and Setup hooks.
 */
namespace WinWar.Core.New.Localization
{
    public abstract class LocalResProvider
    {
        /// <summary>
        /// Less values indicate higher priority.
        /// </summary>
        public int Priority;
        public string ResourcePath;
        public abstract WarStream GetResource(int resourceId);
        public abstract bool HasResource(int resourceId);

        public abstract bool Init();

        public abstract void Setup();
    }
}
