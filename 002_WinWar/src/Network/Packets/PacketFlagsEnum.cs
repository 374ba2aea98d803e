/*
 * Packet type codes share one value with flag bits: the types use 1 to 8, and the flags use the
 * bits 0x20, 0x40 and 0x80.
 */
namespace WinWar.Network.Packets
{
    internal enum PacketFlagsEnum
    {
        Empty = 1,
        
        GameInfoSync = 2,
        
        WaitNextPacket = 3,
        
        InGameData = 4,
        
        EventSync = 5,
        
        UnknownType6 = 6,
        
        UnknownType7 = 7,
        
        Disconnect = 8,
        
        Unknown6 = 0x20, 
        
        Unknown7Flag = 0x40, 
        
        IsServerFlag = 0x80, 
        
        /// <summary>
        /// Masking with 0x3F clears the 0x40 and 0x80 bits; for example, 0x84 &amp; 0x3F gives 4,
        /// which is InGameData.
        /// </summary>
        RemoveFlags = 0x3F 
    }
}
