using System;

namespace WinWar.Game.ActionMenus
{
    /// <summary>
    /// The command buttons of one kind of selected object.
    /// </summary>
    internal class s_ActionMenu
    {
        public Func<bool> ProcessProc;
        public Action AdditionalProc;
        public int ItemsCount;
        public s_ActionMenuItem[] ItemsPtr;
    }
}
