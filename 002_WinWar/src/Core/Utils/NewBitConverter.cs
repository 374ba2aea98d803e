/*
 * Wraps BitConverter so that 16- and 32-bit values are read and written in the byte order named by
 * IsLittleEndian instead of the machine's own. Each method compares that flag with
 * BitConverter.IsLittleEndian; when they differ it reverses the bytes, otherwise it calls
 * BitConverter directly. IsLittleEndian starts equal to the machine order, so nothing is swapped
 * until someone changes it.
 */
namespace WinWar.Core.Utils
{
    using System;
    using System.Linq;

    /// <summary>
    /// This is required for non-intel platforms.
    /// </summary>
    class NewBitConverter
    {
        /// <summary>
        /// Byte order of the data being converted; because it is a public static field, changing it
        /// affects every caller at once.
        /// </summary>
        public static Boolean IsLittleEndian = BitConverter.IsLittleEndian;

        public static Int16 ToInt16(byte[] value, int startIndex)
        {
            // When the orders differ, the two bytes are copied, reversed and decoded from the
            // copy, so the caller's array is left unchanged. Big-endian bytes 0x01 0x02 on a
            // little-endian machine reverse to 0x02 0x01, which decodes as 0x0102 = 258.
            if (BitConverter.IsLittleEndian != NewBitConverter.IsLittleEndian)
            {
                byte[] tempBuffer = new byte[2];
                Array.Copy(value, startIndex, tempBuffer, 0, tempBuffer.Length);
                Array.Reverse(tempBuffer);
                return BitConverter.ToInt16(tempBuffer, 0);
            }

            return BitConverter.ToInt16(value, startIndex);
        }

        public static UInt16 ToUInt16(byte[] value, int startIndex)
        {
            if (BitConverter.IsLittleEndian != NewBitConverter.IsLittleEndian)
            {
                byte[] tempBuffer = new byte[2];
                Array.Copy(value, startIndex, tempBuffer, 0, tempBuffer.Length);
                Array.Reverse(tempBuffer);
                return BitConverter.ToUInt16(tempBuffer, 0);
            }

            return BitConverter.ToUInt16(value, startIndex);
        }

        public static Int32 ToInt32(byte[] value, int startIndex)
        {
            if (BitConverter.IsLittleEndian != NewBitConverter.IsLittleEndian)
            {
                // Same swap as the 16-bit case over four bytes; Array.Copy throws when fewer than
                // four bytes follow startIndex.
                byte[] tempBuffer = new byte[4];
                Array.Copy(value, startIndex, tempBuffer, 0, tempBuffer.Length);
                Array.Reverse(tempBuffer);
                return BitConverter.ToInt32(tempBuffer, 0);
            }

            return BitConverter.ToInt32(value, startIndex);
        }

        public static UInt32 ToUInt32(byte[] value, int startIndex)
        {
            if (BitConverter.IsLittleEndian != NewBitConverter.IsLittleEndian)
            {
                byte[] tempBuffer = new byte[4];
                Array.Copy(value, startIndex, tempBuffer, 0, tempBuffer.Length);
                Array.Reverse(tempBuffer);
                return BitConverter.ToUInt32(tempBuffer, 0);
            }

            return BitConverter.ToUInt32(value, startIndex);
        }

        public static byte[] GetBytes(Int16 value)
        {
            // BitConverter.GetBytes returns machine order, so the result is reversed only when the
            // target order differs: 258 on a little-endian machine gives 0x02 0x01, which a
            // big-endian target turns into 0x01 0x02.
            byte[] ret = BitConverter.GetBytes(value);
            if (BitConverter.IsLittleEndian != NewBitConverter.IsLittleEndian)
            {
                Array.Reverse(ret); 
            }
            
            return ret;
        }

        public static byte[] GetBytes(UInt16 value)
        {
            byte[] ret = BitConverter.GetBytes(value);
            if (BitConverter.IsLittleEndian != NewBitConverter.IsLittleEndian)
            {
                Array.Reverse(ret); 
            }
            
            return ret;
        }

        public static byte[] GetBytes(Int32 value)
        {
            byte[] ret = BitConverter.GetBytes(value);
            if (BitConverter.IsLittleEndian != NewBitConverter.IsLittleEndian)
            {
                Array.Reverse(ret); 
            }
            
            return ret;
        }
        
        public static byte[] GetBytes(UInt32 value)
        {
            byte[] ret = BitConverter.GetBytes(value);
            if (BitConverter.IsLittleEndian != NewBitConverter.IsLittleEndian)
            {
                Array.Reverse(ret); 
            }
            
            return ret;
        }
    }
}
