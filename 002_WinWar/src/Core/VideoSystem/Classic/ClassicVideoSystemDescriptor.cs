/*
 * Holds the 320 by 200 screen size that VideoProc uses for its screen page.
 */
namespace WinWar.Core.VideoSystem.Classic
{
    using System;

    using Api.Interfaces.Video;

    internal class ClassicVideoSystemDescriptor
    {
        public Int16 ScreenWidth = 320;
        public Int16 ScreenHeight = 200;
    }
}
