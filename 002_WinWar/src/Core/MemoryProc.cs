/*
 * Creates resource buffers by reflection and offers lock and free calls whose bodies are empty, so
 * released memory goes only when callers drop their references.
 */
using System;
using WinWar.Core.Interfaces.Resources;

namespace WinWar.Core
{
    internal class MemoryProc
    {
        internal static WarStream w_AllocMemoryBuf(int size)
        {
            return w_AllocMemoryBuf<WarStream>(size);
        }
        internal static T w_AllocMemoryBuf<T>(int size)
            where T : IResourceBase
        {
            // T needs a public constructor taking one int; otherwise Activator throws
            // MissingMethodException.
            var obj = Activator.CreateInstance(typeof(T), size);
            return (T)obj;
        }

        internal static void w_LockMemory(ref WarStream buffer, int edx)
        {
        }

        internal static void w_FreeMemory(WarStream buffer)
        {
            
        }
    }
}
