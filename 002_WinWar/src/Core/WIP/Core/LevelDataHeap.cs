using System;
using WinWar.Game;

namespace WinWar.Core.WIP.Core
{
    /// <summary>
    /// The level data from HeapOffset on: the level's starting objects and its palette
    /// animations.
    /// </summary>
    public class LevelDataHeap : WarStream
    {
        public s_PaletteAnimation[] stru_628A0 = new s_PaletteAnimation[16];

        public LevelDataHeap(WarStream body, int offset) : base(body, offset)
        {
            for (int i = 0; i < stru_628A0.Length; i++)
            {
                stru_628A0[i] = new s_PaletteAnimation();
            }
        }

        internal void w_ReadLevelHeap(SaveFile file)
        {
            throw new NotImplementedException();
        }

        internal void sub_34860(int index, int timer, int startColor, int endColor, byte[] colors, int count)
        {
            throw new NotImplementedException();
        }

        internal void w_EnablePaletteAnimation(int index)
        {
            throw new NotImplementedException();
        }

        internal void w_DisablePaletteAnimation(int index)
        {
            throw new NotImplementedException();
        }
    }
}
