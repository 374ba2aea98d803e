/*
 * Kinds of input handler, numbered 0 to 3 with Empty last.
 */
namespace WinWar.Core.Core
{
    public enum InputHandlerTypes
    {
        LeftBar,

        MiniMap,

        MapControl,

        Empty
    }
}
