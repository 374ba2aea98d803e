using System;
using WinWar.Core.Interfaces.Resources;

namespace WinWar.Core
{
    internal class MemoryProc
    {
        internal static WarStream w_AllocMemoryBuf(int eax)
        {
            return w_AllocMemoryBuf<WarStream>(eax);
        }
        /// <summary>
        /// Builds T through a constructor that takes one int. A type without one makes Activator
        /// throw MissingMethodException.
        /// </summary>
        internal static T w_AllocMemoryBuf<T>(int eax)
            where T : IResourceBase
        {
            var obj = Activator.CreateInstance(typeof(T), eax);
            return (T)obj;
        }

        internal static void w_LockMemory(ref WarStream eax, int edx)
        {
        }

        internal static void w_FreeMemory(WarStream eax)
        {
            
        }
    }
}
