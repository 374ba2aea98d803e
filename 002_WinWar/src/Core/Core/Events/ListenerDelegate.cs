/*
 * Signature of a listener callback; each call receives one s_SysEvent.
 */
namespace WinWar.Core.Core.Events
{
    public delegate void ListenerDelegate(s_SysEvent data);
}
