/*
 * Adds zero-terminated string reading to WarStream.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using WinWar.Core;

namespace WinWar.New
{
    public class LocalizationStream : WarStream
    {
        public LocalizationStream(int size) : base(size)
        {
        }

        /// <summary>
        /// Collects bytes up to the first zero byte and decodes them with the encoding of the
        /// localization selected at the time of the call.
        /// </summary>
        public string ReadString(int offset)
        {
            var list = new List<byte>();
            byte @byte = ReadByte(offset);
            while (@byte != 0)
            {
                list.Add(@byte);
                offset++;
                @byte = ReadByte(offset);
            }
            return LocalizationProvider.SelectedLocal.GetEncoding().GetString(list.ToArray());
        }
    }
}
