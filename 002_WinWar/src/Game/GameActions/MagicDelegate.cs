/*
 * Signature of a spell routine that takes a unit and a flag and returns bool.
 */
namespace WinWar.Game.GameActions
{
    internal delegate bool MagicDelegate(s_Unit unit, bool arg);
}
