/*
 * Drives per-object sprite animation from a byte-coded timing script loaded from resource 214.
 * w_LoadSpeedData must run before w_SetupObjectSpeed or w_ProcessBulletSpeed points an object at
 * the script for its type and action. Both set SpeedTimer to 1 so the next w_AnimateObject call
 * runs the script at once. w_AnimateObject counts the timer down and, on zero, executes commands
 * that move the object, change its frame, play sounds or trigger actions until one sets a new
 * wait.
 */
using System;
using WinWar.Core;

namespace WinWar.Game
{
    public class SpritesAnimation
    {
        /// <summary>
        /// Unit step per direction: index 0 is (0,-1) and each next index turns one eighth in the
        /// same sense, so (d + 1) &amp; 7 and (d - 1) &amp; 7 are neighbours and (d + 4) &amp; 7 is
        /// the opposite.
        /// </summary>
        internal static short[] V_DIRECTION_PXL_X = new short[] { 0, 1, 1, 1, 0, -1, -1, -1 };
        internal static short[] V_DIRECTION_PXL_Y = new short[] { -1, -1, 0, 1, 1, 1, 0, -1 };
        /// <summary>
        /// Maps an e_Action value to a slot in an object type's script table.
        /// </summary>
        internal static byte[] V_ACTION_ANIMATION_INDEX = new byte[] {
            0, 1, 2, 3, 4, 4, 4, 4, 4, 2, 4, 2, 3, 2, 4,
            5, 2, 4, 4, 4, 4, 4, 4, 4, 4, 4, 4, 4, 5, 2, 2, 2
        };
        internal static byte V_SLOW_ANIMATION = 0;
        private delegate bool? SpeedDelegate(s_Object obj, ref short curSpeed);
        private static WarStream V_ANIMATION_TIMINGS;
        internal static int V_SPEED_MODIFICATOR;

        public static void w_LoadSpeedData()
        {
            ResourceProc.w_ReadResourceHeader(214, 0);
            V_ANIMATION_TIMINGS = ResourceProc.w_ExtractResource(null, 0);
        }

        /// <summary>
        /// The resource starts with Int16 offsets, one per object type, each pointing to a list of
        /// UInt16 script addresses per slot; Type 3 with slot 2 reads the offset at 6 and the
        /// address at offset + 4.
        /// </summary>
        internal static void w_SetupObjectSpeed(s_Object obj, e_Action action)
        {
            byte animationIndex = V_ACTION_ANIMATION_INDEX[(int)action];
            int tableOffset = V_ANIMATION_TIMINGS.ReadInt16(obj.Type * 2);
            obj.SpriteAnimationPointer = V_ANIMATION_TIMINGS.ReadUInt16(tableOffset + animationIndex * 2);
            obj.SpeedTimer = 1;
        }

        internal static void w_ProcessBulletSpeed(s_Bullet bul, byte actionOffset)
        {
            // Bullet tables are found at type index 52 onward in the same offset list.
            int tableOffset = V_ANIMATION_TIMINGS.ReadInt16(((int)bul.Type + 52) * 2);
            bul.SpriteAnimationPointer = V_ANIMATION_TIMINGS.ReadUInt16(tableOffset + actionOffset * 2);
            bul.SpeedTimer = 1;
        }

        internal static void w_SpritesAnimation_Free()
        {
            if (V_ANIMATION_TIMINGS != null)
            {
                MemoryProc.w_FreeMemory(V_ANIMATION_TIMINGS);
                V_ANIMATION_TIMINGS = null;
            }
        }

        /// <summary>
        /// Returns true only when the script has reached its end command 0; every other outcome,
        /// including a timer still running, returns false.
        /// </summary>
        internal static bool w_AnimateObject(IAnimationObject obj)
        {
            int command = 0;
            int timerValue = 0;
            int moveDistance = 0;
            int stepDistance = 0;

            obj.SpeedTimer--;
            if (obj.SpeedTimer == 0)
            {
                while (true)
                {
                    // Commands without a return keep the loop going, so several can run in one
                    // tick; unknown command bytes are consumed and skipped.
                    command = V_ANIMATION_TIMINGS.ReadByte(obj.SpriteAnimationPointer);
                    obj.SpriteAnimationPointer++;
                    switch (command)
                    {
                        case 10:
                            byte pause = V_ANIMATION_TIMINGS.ReadByte(obj.SpriteAnimationPointer);
                            obj.SpriteAnimationPointer++;
                            if (V_SLOW_ANIMATION != 0)
                                pause += 1;
                            obj.SpeedTimer = pause;
                            return false;
                        case 0:
                            // Rewinding onto the 0 and raising the timer from 0 to 1 makes every
                            // later call hit the end command again and return true.
                            obj.SpriteAnimationPointer--;
                            obj.SpeedTimer++;
                            return true;
                        case 1:
                            obj.SpeedTimer = V_ANIMATION_TIMINGS.ReadByte(obj.SpriteAnimationPointer);
                            obj.SpriteAnimationPointer++;
                            return false;
                        case 2:
                            obj.SpeedTimer = 0;
                            return false;
                        case 3:
                            // The next two bytes give an absolute script address to continue from.
                            obj.SpriteAnimationPointer = V_ANIMATION_TIMINGS.ReadUInt16(obj.SpriteAnimationPointer);
                            break;
                        case 4:
                            obj.SpriteOffset = V_ANIMATION_TIMINGS.ReadByte(obj.SpriteAnimationPointer);
                            obj.SpriteAnimationPointer++;
                            break;
                        case 5:
                            moveDistance = V_ANIMATION_TIMINGS.ReadByte(obj.SpriteAnimationPointer);
                            obj.SpriteAnimationPointer++;
                            // Moves in the object's current direction by the given distance;
                            // command 6 does the same and then also sets the frame.
                            obj.PosX += (short)(V_DIRECTION_PXL_X[obj.Direction] * moveDistance);
                            obj.PosY += (short)(V_DIRECTION_PXL_Y[obj.Direction] * moveDistance);
                            break;
                        case 6:
                            stepDistance = V_ANIMATION_TIMINGS.ReadByte(obj.SpriteAnimationPointer);
                            obj.SpriteAnimationPointer++;
                            obj.PosX += (short)(V_DIRECTION_PXL_X[obj.Direction] * stepDistance);
                            obj.PosY += (short)(V_DIRECTION_PXL_Y[obj.Direction] * stepDistance);
                            obj.SpriteOffset = V_ANIMATION_TIMINGS.ReadByte(obj.SpriteAnimationPointer);
                            obj.SpriteAnimationPointer++;
                            break;
                        case 7:
                            timerValue = V_ANIMATION_TIMINGS.ReadByte(obj.SpriteAnimationPointer);
                            obj.SpriteAnimationPointer++;
                            // Truncated to a byte: a value of 6 with modifier 2 gives 4, while 2
                            // with modifier 3 wraps to 255.
                            obj.SpeedTimer = (byte)(timerValue - (byte)V_SPEED_MODIFICATOR);
                            return false;
                        case 8:
                            // The pending sound is cleared before it plays, so it plays once;
                            // commands 8 and 9 require obj to be an s_Object.
                            byte soundId = ((s_Object)obj).SoundId;
                            ((s_Object)obj).SoundId = 0;
                            SoundProc.w_DoObjectSound((e_Phrases)soundId, (s_Object)obj);
                            break;
                        case 9:
                            ActionProc.w_AnimanteAction((s_Object)obj);
                            break;
                    }
                }
            }
            return false;
        }
    }
}
