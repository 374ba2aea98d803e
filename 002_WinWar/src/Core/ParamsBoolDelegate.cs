using System.Collections.Generic;

namespace WinWar.Core
{
    /// <summary>
    /// A menu handler that gets the menu's parameter list and answers yes or no.
    /// </summary>
    public delegate bool ParamsBoolDelegate(List<object> parameters);
}
