/*
 * A fixed ring of preallocated packet slots. GetCurrent returns the slot at Index, and
 * GetNextIndex advances Index and wraps it to 0 past the last slot. Clear empties every slot and
 * sets the position.
 */
using System;
using WinWar.Network.Packets;

namespace WinWar.Core.Network
{
    class PacketArray
    {
        public s_PacketDataExt[] Packets;
        public ushort Index;

        public PacketArray(int count)
        {
            this.Packets = new s_PacketDataExt[count];
            for (int i = 0; i < Packets.Length; i++)
                Packets[i] = new s_PacketDataExt();
        }

        public s_PacketDataExt GetCurrent()
        {
            return Packets[this.Index];
        }

        public void GetNextIndex()
        {
            this.Index++;
            if (this.Index >= Packets.Length)
                this.Index = 0;
        }

        /// <summary>
        /// A linear scan that returns the first slot with that id, or null when none matches.
        /// </summary>
        public s_PacketDataExt GetById(ushort packetId)
        {
            for (int i = 0; i < Packets.Length; i++)
            {
                if (Packets[i].PacketData.PacketId == packetId)
                    return Packets[i];
            }

            return null;
        }

        public void Clear(ushort index)
        {
            this.Index = index;
            for (int i = 0; i < Packets.Length; i++)
            {
                Packets[i].Clear();
            }
        }
    }
}
