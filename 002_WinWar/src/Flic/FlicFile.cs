/*
 * Plays 8-bit FLIC animations from the DATA folder into a movie buffer with 320-byte rows.
 * w_FlicFile_Open reads and checks the 128-byte header. The two w_Flic_ShowOFrame methods seek to
 * the header's frame offsets and play one frame, and w_Flic_ProcessFrame plays the frame at the
 * current file position, so repeated calls step through the file. Each frame is a run of typed
 * chunks. The chunk data is read into the titles buffer and decoded into the movie buffer or the
 * global palette.
 */
using System;
using System.IO;
using WinWar.Core;

namespace WinWar.Flic
{
    internal class FlicFile
    {
        /// <summary>
        /// Set by w_FlicFile_Open. Width and Height bound the copy and run-length decoders, and
        /// Oframe1 and Oframe2 are the seek targets.
        /// </summary>
        public s_FlicHeader V_FLIC_HEADER;

        /// <summary>
        /// Every playback method returns false while this is unset. w_FlicFile_Close only closes
        /// the stream when it is set.
        /// </summary>
        private bool V_ARC_FILE_OPENED;
        /// <summary>
        /// One 6-byte header object is reused for every chunk, so its values describe only the
        /// chunk currently being played.
        /// </summary>
        private s_FlicChunk V_FLIC_CHUNK = new s_FlicChunk();
        /// <summary>
        /// Used as scratch space for each chunk's undecoded data, and overwritten from position 0
        /// on every chunk.
        /// </summary>
        private WarStream V_TITLES_BUF;
        /// <summary>
        /// The decode target. Every decoder here steps rows by 320 bytes whatever the header width.
        /// </summary>
        private WarStream V_MOVIE_BUF;
        private Stream V_ARHIVE_FILE_PTR;

        /// <summary>
        /// Only palette entries from start to end inclusive are copied into the global palette.
        /// </summary>
        private int V_FLIC_START_COLOR;
        private int V_FLIC_END_COLOR;

        private bool V_FLIC_ALLOW_CHANGE_PAL;

        /// <summary>
        /// Seeks to the header's first frame offset before playing, so it restarts playback
        /// regardless of the current position.
        /// </summary>
        public bool w_Flic_ShowOFrame1()
        {
            if (!this.V_ARC_FILE_OPENED)
                return false;

            this.V_ARHIVE_FILE_PTR.Position = this.V_FLIC_HEADER.Oframe1;

            return this.w_FlicFile_PlayFrame();
        }

        public bool w_Flic_ShowOFrame2()
        {
            if (!this.V_ARC_FILE_OPENED)
                return false;

            this.V_ARHIVE_FILE_PTR.Position = this.V_FLIC_HEADER.Oframe2;

            return this.w_FlicFile_PlayFrame();
        }

        /// <summary>
        /// Plays the next frame in the file without seeking. It is called repeatedly after
        /// w_Flic_ShowOFrame1 or w_Flic_ShowOFrame2.
        /// </summary>
        public bool w_Flic_ProcessFrame()
        {
            if(!this.V_ARC_FILE_OPENED)
                return false;

            return this.w_FlicFile_PlayFrame();
        }

        /// <summary>
        /// Open resets this to true, so it must be called after w_FlicFile_Open to stop palette
        /// registration.
        /// </summary>
        public void w_Flic_ForbidChangePal()
        {
            this.V_FLIC_ALLOW_CHANGE_PAL = false;
        }

        public bool w_FlicFile_Open(string fileName, WarStream movieBuffer, int startColor, WarStream titlesBuffer, int endColor)
        {
            this.V_TITLES_BUF = titlesBuffer;
            this.V_MOVIE_BUF = movieBuffer;

            this.V_FLIC_START_COLOR = startColor;
            this.V_FLIC_END_COLOR = endColor;

            // Each open allows palette changes again.
            this.V_FLIC_ALLOW_CHANGE_PAL = true;

            this.V_ARHIVE_FILE_PTR = ResourceProc.w_PrepareDataFile(Path.Combine("DATA", fileName));

            if (this.V_ARHIVE_FILE_PTR == null)
                return false;

            // Any file shorter than one 128-byte header is rejected, and the stream is closed.
            if (!this.V_ARHIVE_FILE_PTR.CanRead || this.V_ARHIVE_FILE_PTR.Length < 128)
            {
                this.V_ARHIVE_FILE_PTR.Close();
                return false;
            }

            this.V_FLIC_HEADER = new s_FlicHeader(new BinaryReader(this.V_ARHIVE_FILE_PTR));

            // The header is accepted only if its type, depth 8, flags 3 and reserved 0 all match.
            // Otherwise the stream is closed and the method returns false.
            if (this.V_FLIC_HEADER.Type == 44818 && this.V_FLIC_HEADER.Depth == 8 && this.V_FLIC_HEADER.Flags == 3 && this.V_FLIC_HEADER.Reserved == 0)
            {
                this.V_ARC_FILE_OPENED = true;
            }
            else
            {
                this.V_ARC_FILE_OPENED = false;
                this.V_ARHIVE_FILE_PTR.Close();
            }
            return this.V_ARC_FILE_OPENED;

        }

        /// <summary>
        /// After a failed open the stream is already closed and the flag is false, so calling this
        /// is harmless.
        /// </summary>
        public void w_FlicFile_Close()
        {
            if (this.V_ARC_FILE_OPENED)
            {
                this.V_ARC_FILE_OPENED = false;
                this.V_ARHIVE_FILE_PTR.Close();
            }
        }

        /// <summary>
        /// Reads the 16-byte frame header from the current position and plays its Chunks chunks in
        /// order. A short read, a wrong frame type or any failing chunk returns false. A frame with
        /// zero chunks succeeds without drawing anything.
        /// </summary>
        private bool w_FlicFile_PlayFrame()
        {
            s_FlicFrame frame = new s_FlicFrame();

            if (this.w_FlicFile_Read(frame, 16))
            {
                // Only frames whose type word equals 0xF1FA are played.
                if (frame.Type != 0xF1FA)
                {
                    return false;
                }

                for (int i = 0; i < frame.Chunks; i++)
                {
                    if (!this.w_FlicFile_PlayChunk())
                        return false;
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Each chunk starts with a 6-byte header. field_0 is its total size including those 6
        /// bytes, and field_4 is its type. Data size = field_0 - 6, so a size of 106 leaves 100
        /// data bytes.
        /// </summary>
        private bool w_FlicFile_PlayChunk()
        {
            // first 6 bytes in buffer - s_FlicChunk
            this.V_FLIC_CHUNK.Position = 0;

            if (w_FlicFile_Read(this.V_FLIC_CHUNK, 6))
            {
                // Sizes below 6 cannot hold the header and would give a negative data length.
                if (this.V_FLIC_CHUNK.field_0 < 6)
                    return false;

                int chunkSizeData = this.V_FLIC_CHUNK.field_0 - 6;
                // Type 12 data is read in full and decoded by w_FlicFile_DecodeDeltaFli.
                if (this.V_FLIC_CHUNK.field_4 == 12)
                {
                    V_TITLES_BUF.Position = 0;
                    if (!this.w_FlicFile_Read(this.V_TITLES_BUF, chunkSizeData))
                    {
                        return false;
                    }

                    return this.w_FlicFile_DecodeDeltaFli(this.V_MOVIE_BUF, this.V_TITLES_BUF);
                }
                // Type 16 is copied raw: Height rows of Width bytes, with the buffer position
                // stepped by 320 after each row.
                if (this.V_FLIC_CHUNK.field_4 == 16)
                {
                    this.V_MOVIE_BUF.Position = 0;

                    for (int i = 0; i < this.V_FLIC_HEADER.Height; i++)
                    {
                        if (!this.w_FlicFile_Read(this.V_MOVIE_BUF, this.V_FLIC_HEADER.Width))
                            return false;

                        this.V_MOVIE_BUF.Position += 320;
                    }

                    return true;
                }
                // Type 18 is skipped by seeking past its data, and counts as success.
                if (this.V_FLIC_CHUNK.field_4 == 18)
                {
                    this.V_ARHIVE_FILE_PTR.Seek(this.V_FLIC_CHUNK.field_0 - 6, SeekOrigin.Current);
                    return true;
                }
                if (this.V_FLIC_CHUNK.field_4 == 15)
                {
                    this.V_TITLES_BUF.Position = 0;
                    if (!this.w_FlicFile_Read(this.V_TITLES_BUF, chunkSizeData))
                        return false;

                    return this.w_FlicFile_DecodeBrun(this.V_MOVIE_BUF, this.V_FLIC_HEADER.Height, this.V_FLIC_HEADER.Width, this.V_TITLES_BUF);
                }
                // Type 4 goes to w_FlicFile_ReadPalette, which reads the chunk data itself using
                // the size in V_FLIC_CHUNK.
                if (this.V_FLIC_CHUNK.field_4 == 4)
                {
                    return this.w_FlicFile_ReadPalette();
                }
                if (this.V_FLIC_CHUNK.field_4 == 7)
                {
                    this.V_TITLES_BUF.Position = 0;
                    if (!this.w_FlicFile_Read(this.V_TITLES_BUF, chunkSizeData))
                        return false;

                    return this.w_FlicFile_DecodeDeltaFlc(this.V_MOVIE_BUF, this.V_FLIC_HEADER.Width, this.V_TITLES_BUF);
                }
            }

            // Any other chunk type, or a failed header read, makes the whole frame fail.
            return false;
        }

        /// <summary>
        /// Decodes word-oriented delta data. Each line entry is either a skip of whole rows or a
        /// set of packets, and each packet skips some bytes then writes a run of one repeated
        /// 16-bit value or a list of literal 16-bit values.
        /// </summary>
        private bool w_FlicFile_DecodeDeltaFlc(WarStream target, int width, 
                                WarStream source)
        {
            target.Position = 0;
            source.Position = 0;

            // The line count comes first. As with every word read here, the following Position +=
            // 2 moves past it.
            var lines = source.ReadInt16();
            source.Position += 2;

            sbyte packets = 0;
            while (true)
            {
                // The low byte of each line word is taken as signed and the high byte is stepped
                // over. A negative value skips rows without counting a line, and any other value
                // is the packet count for the next line.
                packets = (sbyte)source.ReadByte();
                source.Position += 1;
                if (packets < 0)
                {
                    // A value of -3 moves the target down 3 rows of 320 bytes.
                    target.Position += (320 * (-packets));
                }
                else
                {
                    var remaining = width;
                    while (true)
                    {
                        // Each packet starts with a byte count to skip within the line, subtracted
                        // from what is left of the line width.
                        int value = source.ReadByte();
                        target.Position += value;
                        remaining -= value;

                        if (remaining > 320)
                        {
                            return false;
                        }

                        sbyte count = (sbyte)source.ReadByte();
                        if (count != 0)
                        {
                            // A negative count repeats the one 16-bit value -count times, covering
                            // 2 bytes per repetition.
                            if (count < 0)
                            {
                                value = source.ReadInt16();
                                source.Position += 2;
                                count = (sbyte)-count;
                                remaining -= count * 2;
                                if (remaining > 320)
                                {
                                    return false;
                                }

                                do
                                {
                                    target.WriteInt16((short)value);
                                    target.Position += 2;
                                    count--;
                                } while (count != 0);
                            }
                            else
                            {
                                // A positive count copies that many 16-bit values from the source.
                                remaining -= count * 2;
                                if (remaining > 320)
                                {
                                    return false;
                                }

                                do
                                {
                                    value = source.ReadInt16();
                                    target.WriteInt16((short)value);
                                    source.Position += 2;
                                    target.Position += 2;
                                    count--;
                                } while (count != 0);
                            }
                        }
                        packets--;
                        if (packets == 0)
                            break;
                    }

                    // Adding the unused remainder and then 320 - width always lands at the next
                    // row start. With width 320, writing 200 bytes leaves 120, and 120 + 320 - 320
                    // brings the total advance to 320.
                    target.Position += remaining;
                    target.Position += 320;
                    target.Position -= width;

                    lines--;

                    if (lines == 0)
                        break;
                }
            }

            return true;
        }

        /// <summary>
        /// Decodes a run-length chunk covering every row. Each row starts with a byte that is
        /// skipped, followed by packets until exactly width bytes have been produced.
        /// </summary>
        private bool w_FlicFile_DecodeBrun(WarStream target, int height, int width, 
                            WarStream source)
        {
            source.Position = 0;
            target.Position = 0;

            do
            {
                var remaining = width;
                source.Position += 1;
                do
                {
                    // A non-negative count repeats the next byte count times, and a negative count
                    // copies -count literal bytes. For width 10, the bytes 05 AA FB followed by
                    // five literal bytes fill the row.
                    int count = (sbyte)source.ReadByte();
                    if (count >= 0)
                    {
                        remaining -= count;
                        byte value = source.ReadByte();

                        do
                        {
                            target.WriteByte(value);
                            count--;
                        } while (count != 0);
                    }
                    else
                    {
                        count = -count;
                        remaining -= count;
                        do
                        {
                            byte value = source.ReadByte();
                            target.WriteByte(value);
                            count--;
                        } while (count != 0);
                    }
                } while (remaining != 0);

                // Each row moves on 320 - width bytes, so narrower frames still start every row on
                // the 320-byte pitch.
                target.Position += 320 - width;
                height--;
            } while (height != 0);

            return true;
        }

        /// <summary>
        /// Reads a palette chunk into the titles buffer, decodes it into local 256-entry RGB
        /// arrays, copies entries start to end into the global palette and registers all 256 colors
        /// when allowed.
        /// </summary>
        private bool w_FlicFile_ReadPalette()
        {
            byte[] red = new byte[256];
            byte[] green = new byte[256];
            byte[] blue = new byte[256];

            var buffer = this.V_TITLES_BUF;
            buffer.Position = 0;

            var colorIndex = 0;

            this.V_FLIC_CHUNK.Position = 0;
            // The chunk header was already consumed by w_FlicFile_PlayChunk, so this reads only
            // the data bytes that follow it.
            if (!this.w_FlicFile_Read(this.V_TITLES_BUF, this.V_FLIC_CHUNK.field_0 - 6))
                return false;

            // The data begins with a packet count word. Each packet skips ahead some color indices
            // and then gives a number of RGB triples.
            var packets = buffer.ReadInt16();
            buffer.Position += 2;

            for (int i = 0; i < packets; i++)
            {
                var skip = buffer.ReadByte();
                colorIndex += skip;

                int count = buffer.ReadByte();
                // A count byte of 0 means a full 256 colors.
                if (count == 0)
                    count = 256;

                // A packet that would run past entry 255 fails the chunk before anything is
                // written to the global palette.
                if (colorIndex + count > red.Length)
                    return false;

                for (int j = 0; j < count; j++)
                {
                    // Each 0 to 255 component is divided by 4, giving 0 to 63. For example, 200
                    // becomes 50.
                    red[colorIndex] = (byte)(buffer.ReadByte() / 4);
                    green[colorIndex] = (byte)(buffer.ReadByte() / 4);
                    blue[colorIndex] = (byte)(buffer.ReadByte() / 4);

                    colorIndex++;
                }
            }

            // Entries in this range that no packet set are copied as 0, since the local arrays
            // start zeroed.
            for (int i = this.V_FLIC_START_COLOR; i <= this.V_FLIC_END_COLOR; i++)
            {
                PaletteProc.V_PALETTE.Body[i * 3] = red[i];
                PaletteProc.V_PALETTE.Body[i * 3 + 1] = green[i];
                PaletteProc.V_PALETTE.Body[i * 3 + 2] = blue[i];
            }

            // Registration starts from position 0 of the palette and covers all 256 entries, not
            // only the copied range.
            if (this.V_FLIC_ALLOW_CHANGE_PAL)
            {
                PaletteProc.V_PALETTE.Position = 0;

                PaletteProc.w_RegisterSysPalette(PaletteProc.V_PALETTE, 0, 256);
            }            

            return true;
        }
        
        /// <summary>
        /// Reading succeeds only when FileProc.w_FileRead reports exactly length bytes read from
        /// the open file into source.
        /// </summary>
        private bool w_FlicFile_Read(WarStream source, int length)
        {
            return FileProc.w_FileRead(source, length, this.V_ARHIVE_FILE_PTR, 1) == length;
        }

        /// <summary>
        /// Decodes a line-compressed delta chunk into the movie buffer
        /// </summary>
        private bool w_FlicFile_DecodeDeltaFli(WarStream target, WarStream source)
        {
            target.Position = 0;

            source.Position = 0;

            // The first word is a number of rows to skip. Multiplying by 320 turns it into a byte
            // offset in the target, so 10 rows become 3200 bytes.
            int offset = source.ReadUInt16();

            source.Position += 2;

            offset *= 320;

            target.Position += offset;

            // The second word is the number of changed lines that follow.
            int lines = source.ReadUInt16();

            source.Position += 2;

            for (;lines != 0; lines--)
            {

                // Starting from a full 320-byte row means the final step always lands at the next
                // row start.
                var remaining = 320;

                // The first byte of each line is its packet count, and a count of 0 leaves the
                // line untouched.
                for (int i = source.ReadByte(); i != 0; i--)
                {
                    offset = source.ReadByte();
                    
                    target.Position += offset;

                    remaining -= offset;

                    sbyte count = (sbyte)source.ReadByte();

                    if (count != 0)
                    {
                        // A negative count writes one source byte -count times, and a positive
                        // count copies that many literal bytes.
                        if (count < 0)
                        {
                            byte value = source.ReadByte();

                            count = (sbyte)-count;
                            remaining -= count;
                            for (; count != 0; count--)
                            {
                                target.WriteByte(value);
                            }
                        }
                        else
                        {
                            remaining -= count;
                            for (;count != 0; count--)
                            {
                                byte value = source.ReadByte();

                                target.WriteByte(value);
                            }
                        }
                    }
                }

                // With a skip of 4 and 3 written bytes, remaining is 313, and 4 + 3 + 313 = 320
                // bytes advanced in total.
                target.Position += remaining;
            }            

            return true;
        }
    }
}
