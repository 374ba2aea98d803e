/*
 * Base for units that only need an event manager, kept in a protected field for subclasses.
 */
namespace WinWar.Core.Common
{
    using WinWar.Core.Animation;
    using WinWar.Network;

    public abstract class BusinessUnitLight
    {
        protected EventProc EventManager;

        public BusinessUnitLight(EventProc _eventManager)
        {
            this.EventManager = _eventManager;
        }
    }
}
