/*
 * Builds a spot from one or two simple spots read through level-data offsets, then applies them
 * with race orders that are swapped between server and client.
 */
using WinWar.Core.Core.Spots;

namespace WinWar.Core.Core
{
    public class SpotDataCustom : SpotDataBase
    {
        private readonly SpotDataSimple _firstSpot;
        private readonly SpotDataSimple _secondSpot;

        public SpotDataCustom(short mainOffset, s_LevelData levelData, SpotsContainer container)
        {
            // Offsets are 16-bit values at mainOffset and mainOffset+2; a second offset of -1
            // means there is no second spot.
            short firstOffset = levelData.ReadInt16(mainOffset);
            _firstSpot = container.GetSpotData(firstOffset, levelData);
            
            short secondOffset = levelData.ReadInt16(mainOffset + 2);
            if (secondOffset != -1)
            {
                _secondSpot = container.GetSpotData(secondOffset, levelData);
            }
        }

        /// <summary>
        /// The server applies the first spot with the direct order and the second with the changed
        /// order; a client does the reverse, so races 0 and 1 swap sides.
        /// </summary>
        public override void sub_1E798_2(s_LevelData levelData)
        {
            byte[] order;
            if (WinWar.Network.NetProc.Session.V_SESSION_IS_SERVER)
            {
                order = V_DIRECT_RACES;
            }
            else
            {
                order = V_CHANGED_RACES;
            }

            _firstSpot.sub_1E798_2(levelData, order);

            if (_secondSpot != null)
            {
                if (WinWar.Network.NetProc.Session.V_SESSION_IS_SERVER)
                {
                    order = V_CHANGED_RACES;
                }
                else
                {
                    order = V_DIRECT_RACES;
                }

                _secondSpot.sub_1E798_2(levelData, order);
            }
        }
    }
}
