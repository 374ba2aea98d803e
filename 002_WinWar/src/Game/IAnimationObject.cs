/*
 * Adds to IObject the settable position and sprite-animation state of an animated object: 16-bit
 * coordinates, a 16-bit animation pointer, and byte-sized timer, offset and direction.
 */
using WinWar.Core.Game;

namespace WinWar.Game
{
    interface IAnimationObject : IObject
    {
        short PosX { get; set; }
        
        short PosY { get; set; }
        
        ushort SpriteAnimationPointer { get; set; }
        
        byte SpeedTimer { get; set; }
        
        byte SpriteOffset { get; set; }
        
        byte Direction { get; set; }
    }
}
