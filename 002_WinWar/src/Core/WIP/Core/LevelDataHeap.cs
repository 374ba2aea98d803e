using WinWar.Core.Core;
using WinWar.Core.Core.Spots;
using WinWar.Game;
using WinWar.Game.GameObjects;

namespace WinWar.Core.WIP.Core
{
    /// <summary>
    /// The level data from HeapOffset on: the level's starting objects, four bytes each (x and y
    /// in units of 8 pixels, type, player; 254 and a gold byte may follow; 255 ends them), and the
    /// 16 palette animations.
    /// </summary>
    public class LevelDataHeap : WarStream
    {
        public s_PaletteAnimation[] stru_628A0 = new s_PaletteAnimation[16];

        private readonly s_LevelData _levelData;

        public LevelDataHeap(WarStream body, int offset) : base(body, offset)
        {
            _levelData = (s_LevelData)body;
            for (int i = 0; i < stru_628A0.Length; i++)
            {
                stru_628A0[i] = new s_PaletteAnimation();
            }
        }

        /// <summary>
        /// Places the level's starting objects; a saved game already holds its objects. A custom
        /// map's heap starts with the offsets of its two spot lists (the second -1 when there is
        /// only one), placed for the races chosen, then the offsets of its two armies' tables.
        /// </summary>
        internal void w_ReadLevelHeap(SaveFile file)
        {
            if (file != null)
            {
                return;
            }
            if (LevelProc.V_COUNTERS.IsCustomMap != 0)
            {
                var armies = new SpotsContainer();
                new SpotDataCustom(s_LevelData.HeapOffset, _levelData, armies).sub_1E798_2(_levelData);
                armies.w_ReadArmies(_levelData, s_LevelData.HeapOffset + 4);
                armies.sub_1E798_2(_levelData);
                _levelData.Position = 0;
                return;
            }
            _levelData.Position = s_LevelData.HeapOffset;
            SpotObject spot;
            while ((spot = SpotObject.Create(_levelData)) != null)
            {
                s_Object obj = ObjectsContainer.w_CreateUnit(spot.posX, spot.posY, spot.type, spot.playerId);
                if (spot.GoldAmount != 0)
                {
                    ((s_Structure)obj).GoldAmount = spot.GoldAmount;
                }
            }
            _levelData.Position = 0;
        }

        /// <summary>
        /// Sets up animation index to step through the count colours of colors over the palette
        /// entries startColor to endColor, one step every timer ticks.
        /// </summary>
        internal void sub_34860(int index, int timer, int startColor, int endColor, byte[] colors, int count)
        {
            s_PaletteAnimation animation = stru_628A0[index];
            animation.TimerMax = (byte)timer;
            animation.TimerCnt = (byte)timer;
            animation.StartColor = (byte)startColor;
            animation.EndColor = (byte)endColor;
            animation.field_7 = colors;
            animation.anonymous_7 = (byte)count;
        }

        internal void w_EnablePaletteAnimation(int index)
        {
            stru_628A0[index].ColorAnimation = 1;
        }

        internal void w_DisablePaletteAnimation(int index)
        {
            stru_628A0[index].ColorAnimation = 0;
        }
    }
}
