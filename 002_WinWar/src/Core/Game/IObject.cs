/*
 * Gives an object's offset as a 16-bit signed short.
 */
namespace WinWar.Core.Game
{
    public interface IObject
    {
        short GetOffset();
    }
}
