/*
 * Base for units tied to a network session: stores the session and hands its event manager to
 * BusinessUnitLight.
 */
namespace WinWar.Core.Common
{
    using WinWar.Core.Animation;
    using WinWar.Network;

    public abstract class BusinessUnit : BusinessUnitLight
    {
        protected NetworkSession _session;

        public BusinessUnit(NetworkSession session)
            : base(session.EventManager)
        {
            this._session = session;
        }
    }
}
