/*
 * Loads a level's tile graphics and unit sprites into static tables, and draws map cells into a
 * tile buffer. sub_2B91C picks four tile resources from the level's tileset and derives index
 * counters from their lengths. sub_1CB90 fills the bullet sprites, then fills a pair of sprite
 * slots per table entry, chosen by the player and opponent masks. Drawing runs from w_DrawMapRow
 * to w_DrawMapCell to w_DrawTile8x8: it reads tile entries from dword_5858C and pixels from
 * dword_58570, and writes V_TILES_SCREEN_BUF, so all three must be set before drawing.
 * w_FreeMapResources and w_FreeSprites release and null what the loaders stored.
 */
using WinWar.Core.Interfaces.Resources;
using WinWar.Game;

namespace WinWar.Core
{
    public class MapResources
    {
        /// <summary>
        /// Filled by sub_1CB90 from twelve consecutive resources starting at id 0x015D, one
        /// resource per slot.
        /// </summary>
        internal static s_SpritesContainer[] V_BULLET_SPRITES = new s_SpritesContainer[12];
        /// <summary>
        /// Holds two slots per word_52218 entry, so 72 entries give 144 slots. Slot i*2 is filled
        /// when the entry matches the opponent mask, and slot i*2+1 when it matches the player
        /// mask.
        /// </summary>
        public static s_SpritesContainer[] V_SPRITES_TABLE = new s_SpritesContainer[144];

        internal static TilesDescriptor V_VIS_DESTROYED_OBJ_PTR = new TilesDescriptor();
        /// <summary>
        /// Tile-entry table read by w_DrawMapCell, with eight bytes per tile number: four 16-bit
        /// descriptors for the top-left, top-right, bottom-left and bottom-right 8x8 parts.
        /// </summary>
        public static WarStream dword_5858C;
        /// <summary>
        /// Pixel source for w_DrawTile8x8, with 64 bytes per 8x8 tile (eight rows of eight bytes).
        /// A tile is found at its descriptor's Data times two.
        /// </summary>
        public static WarStream dword_58570;
        /// <summary>
        /// Destination of all tile drawing. The overloads without width treat it as 256 bytes per
        /// row and wrap offsets at 65536; the width overloads use the given stride and do not wrap.
        /// </summary>
        public static WarStream V_TILES_SCREEN_BUF;
        /// <summary>
        /// These four streams receive the body of each tileset resource loaded by sub_2B91C, and
        /// w_FreeMapResources releases them.
        /// </summary>
        internal static WarStream dword_55150;
        internal static WarStream dword_5514C;
        internal static WarStream dword_55154;
        internal static WarStream dword_55158;
        internal static ushort word_5A440;
        internal static ushort word_5A442;
        internal static ushort word_5A444;
        internal static ushort V_VIS_DESTROYED_OBJ_START;
        internal static TilesDescriptor dword_5A434 = new TilesDescriptor();
        internal static TilesDescriptor dword_5A438 = new TilesDescriptor();
        internal static TilesDescriptor dword_5A430 = new TilesDescriptor();

        /// <summary>
        /// The value of levelData.TilesetResource picks one of three sets of four resource ids:
        /// 192, 195, or anything else. The counters below depend on all four Length values being
        /// loaded first.
        /// </summary>
        public static void sub_2B91C(s_LevelData levelData)
        {
            if (levelData.TilesetResource == 192)
            {
                dword_5A434.sub_2B8E0(201, ref dword_55150);
                V_VIS_DESTROYED_OBJ_PTR.sub_2B8E0(200, ref dword_5514C);
                dword_5A438.sub_2B8E0(202, ref dword_55154);
                dword_5A430.sub_2B8E0(203, ref dword_55158);
            }
            else if (levelData.TilesetResource == 195)
            {
                dword_5A434.sub_2B8E0(205, ref dword_55150);
                V_VIS_DESTROYED_OBJ_PTR.sub_2B8E0(204, ref dword_5514C);
                dword_5A438.sub_2B8E0(206, ref dword_55154);
                dword_5A430.sub_2B8E0(207, ref dword_55158);
            }
            else
            {
                dword_5A434.sub_2B8E0(209, ref dword_55150);
                V_VIS_DESTROYED_OBJ_PTR.sub_2B8E0(208, ref dword_5514C);
                dword_5A438.sub_2B8E0(210, ref dword_55154);
                dword_5A430.sub_2B8E0(211, ref dword_55158);
            }

            // The counters become running start positions on a base of 10. With Lengths 5, 3 and 4
            // for dword_5A434, V_VIS_DESTROYED_OBJ_PTR and dword_5A438, V_VIS_DESTROYED_OBJ_START
            // = 10 + 5 = 15, word_5A440 = 15 + 3 = 18 and word_5A444 = 18 + 4 = 22. dword_5A430's
            // Length is not used.
            word_5A442 = 10;

            word_5A444 = word_5A440 = V_VIS_DESTROYED_OBJ_START = (ushort)(dword_5A434.Length + 10);
            word_5A444 = word_5A440 = (ushort)(word_5A440 + V_VIS_DESTROYED_OBJ_PTR.Length);
            word_5A444 = (ushort)(word_5A440 + dword_5A438.Length);
        }

        /// <summary>
        /// Nulls the four tileset buffers filled by sub_2B91C, so sub_2B91C must run again before
        /// anything reads them.
        /// </summary>
        internal static void w_FreeMapResources()
        {
            MemoryProc.w_FreeMemory(dword_5514C); dword_5514C = null;
            MemoryProc.w_FreeMemory(dword_55158); dword_55158 = null;
            MemoryProc.w_FreeMemory(dword_55150); dword_55150 = null;
            MemoryProc.w_FreeMemory(dword_55154); dword_55154 = null;
        }
        /// <summary>
        /// Masks indexed by V_PLAYER_RACE and V_OPPONENT_RACE. A race value other than 0 or 1 makes
        /// sub_1CB90 throw IndexOutOfRangeException.
        /// </summary>
        private static int[] word_52214 = new int[] { 0x4000, 0x8000 };
        /// <summary>
        /// sub_1CB90 reads each entry bitwise. The word_52214 bits and 0x2000 decide which of its
        /// two slots get filled, the 0x3E8 bits route it through sub_1CB04, and the low 12 bits are
        /// the resource id to load. A 0x0000 entry matches no mask and leaves both slots null.
        /// </summary>
        private static int[] word_52218 = new int[]
        {
            0x4119, 0x811A, 0x411B, 0x811C, 0x411D, 0x811E, 0x411F, 0x8120,
            0x4121, 0x8122, 0x4123, 0x8124, 0x4125, 0x8126, 0x9127, 0x5128,
            0x5129, 0x512A, 0x912A, 0x212B, 0x0000, 0x212C, 0x212D, 0x212E,
            0x212F, 0x2130, 0x8131, 0x2132, 0x8133, 0x0000, 0x0000, 0x4134,
            0x4135, 0x8136, 0x4137, 0x8138, 0x4139, 0x813A, 0x413B, 0x813C,
            0x413D, 0x813E, 0x413F, 0x8140, 0x4141, 0x8142, 0x4143, 0x8144,
            0x5145, 0x9146, 0x2147, 0x2148, 0x4149, 0x814A, 0x414B, 0x814C,
            0x414D, 0x814E, 0x414F, 0x8150, 0x4151, 0x8152, 0x4153, 0x8154,
            0x4155, 0x8156, 0x4157, 0x8158, 0x4159, 0x815A, 0x415B, 0x815C
        };
        public static void sub_1CB90(s_LevelData levelData)
        {
            for (int i = 0; i < 12; i++)
            {
                ResourceProc.w_ReadResourceHeader(0x015D + i, 0);
                V_BULLET_SPRITES[i] = ResourceProc.w_ExtractResource<s_SpritesContainer>(null);
            }
            // The opponent mask always includes 0x2000, so an entry carrying that bit fills the
            // even slot. For example, opponent race 1 and player race 0 give masks 0xA000 and
            // 0x4000.
            int opponentMask = word_52214[levelData.V_OPPONENT_RACE] | 0x2000;
            int playerMask = word_52214[levelData.V_PLAYER_RACE];
            for (int i = 0; i < 72; i++)
            {
                int eax = opponentMask | playerMask;
                int val = word_52218[i];
                if ((val & eax) == 0)
                {
                    V_SPRITES_TABLE[i * 2] = null;
                    V_SPRITES_TABLE[i * 2 + 1] = null;
                }
                else
                {
                    // 0x3E8 is tested against the full entry. When any of those bits is set and
                    // sub_1CB04 refuses the id, the entry is skipped, and both its slots keep what
                    // they held before; they are null only if w_FreeSprites ran or the table is
                    // fresh.
                    eax = val & 0x3E8;
                    if (eax != 0)
                    {
                        if (!sub_1CB04(val & 0x0FFF))
                        {
                            continue;
                        }
                    }

                    eax = (word_52218[i] & 0x0FFF);
                    // size is the resource size taken from the header, and it is what
                    // w_CloneSprites receives.
                    int size = ResourceProc.w_ReadResourceHeader(eax, 0);
                    s_SpritesContainer old = ResourceProc.w_ExtractResource<s_SpritesContainer>();
                    s_SpritesContainer opponentSprites = old;

                    if ((word_52218[i] & opponentMask) != 0)
                    {
                        // When both masks match, the even slot gets w_CloneSprites' result and the
                        // odd slot gets the extracted container itself.
                        if ((word_52218[i] & playerMask) != 0)
                        {
                            opponentSprites = old.w_CloneSprites(size);
                        }

                        V_SPRITES_TABLE[i * 2] = opponentSprites;
                    }
                    else
                    {
                        V_SPRITES_TABLE[i * 2] = null;
                    }

                    if ((word_52218[i] & playerMask) != 0)
                    {
                        V_SPRITES_TABLE[i * 2 + 1] = old;
                    }
                    else
                    {
                        V_SPRITES_TABLE[i * 2 + 1] = null;
                    }
                }

            }
        }

        /// <summary>
        /// Refuses only four ids unless the current level matches: 0x127 needs level 0x85, 0x129
        /// needs 0x7D, 0x12A needs 0x7E or 0x86, and 0x146 needs 0x8D. Every other id, including
        /// 0x128 and 0x145, returns true.
        /// </summary>
        private static bool sub_1CB04(int resourceId)
        {
            var levelId = LevelProc.V_COUNTERS.V_CUR_LEVEL_ID;
            if (resourceId == 0x0127)
            {
                if (levelId == 0x85)
                {
                    return true;
                }

                return false;
            }

            if (resourceId < 0x0128)
            {
                return true;
            }

            if (resourceId == 0x0129)
            {
                if (levelId == 0x7D)
                {
                    return true;
                }

                return false;
            }

            if (resourceId == 0x012A)
            {
                if (levelId == 0x7E || levelId == 0x86)
                {
                    return true;
                }

                return false;
            }

            if (resourceId < 0x0145)
            {
                return true;
            }

            if (resourceId == 0x0146)
            {
                if (levelId == 0x8D)
                {
                    return true;
                }

                return false;
            }

            return true;
        }

        /// <summary>
        /// Draws 15 consecutive cells of map row y, starting at column x. The caller must keep x +
        /// 14 inside V_MAP_TILES.
        /// </summary>
        internal static void w_DrawMapRow(int x, int y)
        {
            for (int count = 0; count < 15; count++)
            {
                w_DrawMapCell(LevelProc.V_MAP_TILES[x + count, y], x + count, y);
            }
        }

        internal static void w_DrawMapCell(int tileNum, int x, int y)
        {
            // Only the low 11 bits select the entry, so tileNum 0x0805 reads the same eight bytes
            // as tile 5, at offset 40.
            int entryOffset = (tileNum & 0x7FF) * 8;
            // A cell is 16 bytes wide and 16 rows of 256 bytes tall, so x=3, y=2 gives
            // (2*256+3)*16 = 8240. The 16-bit mask wraps the whole offset inside 64 KB.
            int cellOffset = ((y * 256 + x) * 16) & 65535;
            int destOffset = cellOffset;

            short val = dword_5858C.ReadInt16(entryOffset);
            entryOffset += 2;
            w_DrawTile8x8(new TileDescriptor(val), destOffset);
            destOffset = (cellOffset + 8) & 65535;
            val = dword_5858C.ReadInt16(entryOffset);
            entryOffset += 2;
            w_DrawTile8x8(new TileDescriptor(val), destOffset);
            // 0x800 is eight rows of 256 bytes, which reaches the lower two 8x8 parts.
            destOffset = (cellOffset + 0x800) & 65535;
            val = dword_5858C.ReadInt16(entryOffset);
            entryOffset += 2;
            w_DrawTile8x8(new TileDescriptor(val), destOffset);
            destOffset = (cellOffset + 0x800 + 8) & 65535;
            val = dword_5858C.ReadInt16(entryOffset);
            w_DrawTile8x8(new TileDescriptor(val), destOffset);
        }

        /// <summary>
        /// Copies eight 8-byte rows from dword_58570, stepping 256 bytes per destination row with a
        /// wrap at 65536. The low two Type bits pick the orientation: 0 copies as stored, 2 mirrors
        /// each row left to right, 1 reads the rows bottom to top, and 3 does both. Higher Type
        /// bits are ignored.
        /// </summary>
        private static void w_DrawTile8x8(TileDescriptor tile, int destOffset)
        {
            // Data is a multiple of 32, so doubling it steps in 64-byte tiles. Descriptor 0x0123
            // has Data 0x120 and reads from byte 576, which is tile index 9.
            int srcOffset = (tile.Data * 2);
            if ((tile.Type & 3) == 0)
            {
                for (int count = 0; count < 8; count++)
                {
                    int val = dword_58570.ReadInt32(srcOffset);
                    V_TILES_SCREEN_BUF.WriteInt32(destOffset, val);
                    val = dword_58570.ReadInt32(srcOffset + 4);
                    V_TILES_SCREEN_BUF.WriteInt32(destOffset + 4, val);
                    srcOffset += 8;
                    destOffset = (destOffset + 256) & 65535;
                }
            }
            else
            {
                if ((tile.Type & 1) == 0)
                {
                    for (int count = 0; count < 8; count++)
                    {
                        // Writing the source's second half first, with the bytes of each half
                        // reversed, reverses all eight bytes of the row.
                        int val = dword_58570.ReadInt32(srcOffset + 4);
                        byte[] arr = System.BitConverter.GetBytes(val);
                        System.Array.Reverse(arr);
                        val = System.BitConverter.ToInt32(arr, 0);
                        V_TILES_SCREEN_BUF.WriteInt32(destOffset, val);
                        val = dword_58570.ReadInt32(srcOffset);
                        arr = System.BitConverter.GetBytes(val);
                        System.Array.Reverse(arr);
                        val = System.BitConverter.ToInt32(arr, 0);
                        V_TILES_SCREEN_BUF.WriteInt32(destOffset + 4, val);
                        srcOffset += 8;
                        destOffset = (destOffset + 256) & 65535;
                    }
                }
                else
                {
                    if ((tile.Type & 2) == 0)
                    {
                        // Starts at the eighth row and steps back 8 bytes per row, which flips the
                        // tile vertically.
                        srcOffset += 56;//+= (7 * 8);
                        for (int count = 0; count < 8; count++)
                        {
                            int val = dword_58570.ReadInt32(srcOffset);
                            V_TILES_SCREEN_BUF.WriteInt32(destOffset, val);
                            val = dword_58570.ReadInt32(srcOffset + 4);
                            V_TILES_SCREEN_BUF.WriteInt32(destOffset + 4, val);
                            srcOffset -= 8;
                            destOffset = (destOffset + 256) & 65535;
                        }
                    }
                    else
                    {
                        srcOffset += 56; //+= (7 * 8);
                        for (int count = 0; count < 8; count++)
                        {
                            int val = dword_58570.ReadInt32(srcOffset + 4);
                            byte[] arr = System.BitConverter.GetBytes(val);
                            System.Array.Reverse(arr);
                            val = System.BitConverter.ToInt32(arr, 0);
                            V_TILES_SCREEN_BUF.WriteInt32(destOffset, val);
                            val = dword_58570.ReadInt32(srcOffset);
                            arr = System.BitConverter.GetBytes(val);
                            System.Array.Reverse(arr);
                            val = System.BitConverter.ToInt32(arr, 0);
                            V_TILES_SCREEN_BUF.WriteInt32(destOffset + 4, val);
                            srcOffset -= 8;
                            destOffset = (destOffset + 256) & 65535;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same layout as the 256-wide overload, but with a caller-given stride and no 16-bit wrap.
        /// For x=1, y=1, width=64, the cell starts at (64+1)*16 = 1040, and the lower parts start
        /// 8*width bytes further on.
        /// </summary>
        public static void w_DrawMapCell(int tileNum, int x, int y, int width)
        {
            int entryOffset = (tileNum & 0x7FF) * 8;
            int cellOffset = ((y * width + x) * 16);
            int destOffset = cellOffset;

            short val = dword_5858C.ReadInt16(entryOffset);
            entryOffset += 2;
            w_DrawTile8x8(new TileDescriptor(val), destOffset, width);
            destOffset = (cellOffset + 8);
            val = dword_5858C.ReadInt16(entryOffset);
            entryOffset += 2;
            w_DrawTile8x8(new TileDescriptor(val), destOffset, width);
            destOffset = (cellOffset + 8 * width);
            val = dword_5858C.ReadInt16(entryOffset);
            entryOffset += 2;
            w_DrawTile8x8(new TileDescriptor(val), destOffset, width);
            destOffset = (cellOffset + 8 * width + 8);
            val = dword_5858C.ReadInt16(entryOffset);
            w_DrawTile8x8(new TileDescriptor(val), destOffset, width);
        }

        /// <summary>
        /// Handles orientation like the 256-wide overload but advances by width per row without
        /// masking, so all eight rows must fit inside V_TILES_SCREEN_BUF.
        /// </summary>
        private static void w_DrawTile8x8(TileDescriptor tile, int destOffset, int width)
        {
            int srcOffset = (tile.Data * 2);
            if ((tile.Type & 3) == 0)
            {
                for (int count = 0; count < 8; count++)
                {
                    int val = dword_58570.ReadInt32(srcOffset);
                    V_TILES_SCREEN_BUF.WriteInt32(destOffset, val);
                    val = dword_58570.ReadInt32(srcOffset + 4);
                    V_TILES_SCREEN_BUF.WriteInt32(destOffset + 4, val);
                    srcOffset += 8;
                    destOffset = destOffset + width;
                }
            }
            else
            {
                if ((tile.Type & 1) == 0)
                {
                    for (int count = 0; count < 8; count++)
                    {
                        int val = dword_58570.ReadInt32(srcOffset + 4);
                        byte[] arr = System.BitConverter.GetBytes(val);
                        System.Array.Reverse(arr);
                        val = System.BitConverter.ToInt32(arr, 0);
                        V_TILES_SCREEN_BUF.WriteInt32(destOffset, val);
                        val = dword_58570.ReadInt32(srcOffset);
                        arr = System.BitConverter.GetBytes(val);
                        System.Array.Reverse(arr);
                        val = System.BitConverter.ToInt32(arr, 0);
                        V_TILES_SCREEN_BUF.WriteInt32(destOffset + 4, val);
                        srcOffset += 8;
                        destOffset = destOffset + width;
                    }
                }
                else
                {
                    if ((tile.Type & 2) == 0)
                    {
                        srcOffset += 56;//+= (7 * 8);
                        for (int count = 0; count < 8; count++)
                        {
                            int val = dword_58570.ReadInt32(srcOffset);
                            V_TILES_SCREEN_BUF.WriteInt32(destOffset, val);
                            val = dword_58570.ReadInt32(srcOffset + 4);
                            V_TILES_SCREEN_BUF.WriteInt32(destOffset + 4, val);
                            srcOffset -= 8;
                            destOffset = destOffset + width;
                        }
                    }
                    else
                    {
                        srcOffset += 56;//+= (7 * 8);
                        for (int count = 0; count < 8; count++)
                        {
                            int val = dword_58570.ReadInt32(srcOffset + 4);
                            byte[] arr = System.BitConverter.GetBytes(val);
                            System.Array.Reverse(arr);
                            val = System.BitConverter.ToInt32(arr, 0);
                            V_TILES_SCREEN_BUF.WriteInt32(destOffset, val);
                            val = dword_58570.ReadInt32(srcOffset);
                            arr = System.BitConverter.GetBytes(val);
                            System.Array.Reverse(arr);
                            val = System.BitConverter.ToInt32(arr, 0);
                            V_TILES_SCREEN_BUF.WriteInt32(destOffset + 4, val);
                            srcOffset -= 8;
                            destOffset = destOffset + width;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Frees and nulls every filled slot of both tables, so entries that sub_1CB90 later skips
        /// stay null.
        /// </summary>
        internal static void w_FreeSprites()
        {
            for (int count = 0; count < V_SPRITES_TABLE.Length; count++)
            {
                if (V_SPRITES_TABLE[count] != null)
                {
                    MemoryProc.w_FreeMemory(V_SPRITES_TABLE[count]);
                    V_SPRITES_TABLE[count] = null;
                }
            }

            for (int count = 0; count < V_BULLET_SPRITES.Length; count++)
            {
                if (V_BULLET_SPRITES[count] != null)
                {
                    MemoryProc.w_FreeMemory(V_BULLET_SPRITES[count]);
                    V_BULLET_SPRITES[count] = null;
                }
            }
        }
    }

    internal class TilesDescriptor
    {
        internal ushort Size;
        internal ushort Length;
        internal void sub_2B8E0(int resIndex, ref WarStream buffer)
        {
            // The resource begins with two 16-bit values, Size and Length, so the body buffer is
            // allocated four bytes smaller than the resource.
            int size = ResourceProc.w_ReadResourceHeader(resIndex, 0);
            size -= 4;
            buffer = MemoryProc.w_AllocMemoryBuf(size);
            WarStream k = ResourceProc.w_ExtractResource<WarStream>(null, 4);
            this.Size = k.ReadUInt16(0);
            Length = k.ReadUInt16(2);
            // Length is stored as one less than the header value; in the default unchecked
            // context, a header value of 0 wraps to 65535.
            this.Length--;
            ResourceProc.w_ExtractResource(buffer);
        }
    }
}
