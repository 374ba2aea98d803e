using WinWar.Core;

namespace WinWar.Game.ActionMenus
{
    /// <summary>
    /// A command button of the left bar: where it sits, its icon and hot key, when it shows and
    /// what a press does with Param.
    /// </summary>
    internal class s_ActionMenuItem
    {
        public int ButtonIndex;
        public int IconId;
        public int Hotkey;
        public BoolBoolDelegate IsAllowProc;
        public SimpleArgDelegate OnClick;
        public int Param;
        public int field_D;
        public string MsgText;
    }
}
