/*
 * Builds a two-entry archive in memory and reads a plain and a compressed entry back, including a
 * partial read continued by a later extraction.
 */
using System.IO;
using System.Text;
using WinWar.Core;
using Xunit;

namespace WinWar.Tests
{
    public class WarFileTests
    {
        [Fact]
        public void PlainAndCompressedEntriesReadBack()
        {
            var archive = new MemoryStream();
            var writer = new BinaryWriter(archive);
            writer.Write(24);
            writer.Write((ushort)2);
            writer.Write((ushort)0);
            // The header is 16 bytes, so entry 0 starts at 16; with its 4-byte length and 3 bytes,
            // entry 1 starts at 23.
            writer.Write(16);
            writer.Write(23);
            // Entry 0, plain: "ABC".
            writer.Write(3);
            writer.Write(Encoding.ASCII.GetBytes("ABC"));
            // Entry 1, compressed: literals A and B, then 6 bytes from window position 4078.
            writer.Write(8 | WarFile.COMPRESSED);
            writer.Write(new byte[] { 0x03, (byte)'A', (byte)'B', 0xEE, 0x3F });
            var file = new WarFile();
            file.w_PrepareCompressedFile(archive);

            // The compressed entry's header reports its unpacked length, 8.
            Assert.Equal(8, file.w_ReadResourceHeader(1, 0));
            Assert.Equal("ABABABAB", Encoding.ASCII.GetString(file.w_ExtractResource<WarStream>(null, 0).Body));
            Assert.Equal(3, file.w_ReadResourceHeader(0, 0));
            Assert.Equal("AB", Encoding.ASCII.GetString(file.w_ExtractResource<WarStream>(2).Body));
            // This extraction continues after the 2 bytes already read.
            Assert.Equal("C", Encoding.ASCII.GetString(file.w_ExtractResource<WarStream>(null, 0).Body));
        }
    }
}
