using System.Collections.Generic;

namespace WinWar.Core
{
    /// <summary>
    /// A menu handler that gets the menu's parameter list.
    /// </summary>
    public delegate void ParamsDelegate(List<object> parameters);
}
