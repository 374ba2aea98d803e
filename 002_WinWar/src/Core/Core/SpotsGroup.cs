/*
 * Holds one group's spots as a public list that starts empty.
 */
using System.Collections.Generic;
using WinWar.Core.Core.Spots;

namespace WinWar.Core.Core
{
    public class SpotsGroup
    {
		public List<SpotDataBase> Spots = new List<SpotDataBase>();
    }
}
