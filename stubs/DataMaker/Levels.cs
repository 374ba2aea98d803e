using System;
using System.Collections.Generic;
using System.IO;

namespace DataMaker
{
    /// <summary>
    /// The placeholders a level reads (the first two campaign levels of each race, the second
    /// one the last, the four demo
    /// levels and the custom maps): its level data with the starting objects, the map's tiles,
    /// logic map and palette, the sprites of every object and bullet, the animation scripts, and
    /// the left bar, minimap and frame images.
    /// </summary>
    internal static partial class Program
    {
        private const short Tileset = 192;
        private const short TileCells = 193;
        private const short LevelPalette = 191;
        private const short MapTiles = 610;
        private const short MapLogic = 611;

        private static void Levels(string dataFolder)
        {
            Entries[119] = Level(0, 1, 121);
            Entries[120] = Level(1, 0, 122);
            Entries[121] = Level(0, 1, -1);
            Entries[122] = Level(1, 0, -1);
            for (int id = 0x8F; id <= 0x92; id++)
            {
                Entries[id] = Level(0, 1, -1);
            }
            // The custom maps: 170 on for one player, 149 on for a linked game.
            for (int id = 149; id <= 190; id++)
            {
                Entries[id] = Level(0, 0, -1, true);
            }
            Entries[LevelPalette] = Palette();
            // The race palettes are the upper 128 colours, the second half of the grey ramp.
            Entries[212] = Palette()[384..];
            Entries[213] = Palette()[384..];
            Entries[Tileset] = Tiles();
            Entries[TileCells] = TileCellTable();
            for (int id = 200; id <= 211; id++)
            {
                Entries[id] = new byte[] { 1, 0, 1, 0, 0, 0, 0, 0 };
            }
            Entries[201] = WallFrames();
            Entries[MapTiles] = MapTileNumbers();
            Entries[MapLogic] = LogicMap();
            Entries[214] = AnimationScripts();
            for (int entry = 0; entry < 72; entry++)
            {
                int size = entry >= 32 && entry < 52 ? 32 : 16;
                Entries[0x119 + entry] = SpriteTable(50, size, size, (byte)(100 + entry * 2));
            }
            for (int bullet = 0; bullet < 12; bullet++)
            {
                Entries[0x15D + bullet] = SpriteTable(50, 8, 8, 200);
            }
            Entries[363] = SpriteTable(100, 27, 19, 120);
            Entries[361] = SpriteTable(9, 30, 22, 60);
            Entries[362] = SpriteTable(9, 30, 22, 60);
            Entries[364] = Image(50, 10, Frame(50, 10, 250, 40));
            Entries[365] = Image(50, 10, Frame(50, 10, 250, 80));
            Entries[366] = Image(31, 23, Frame(31, 23, 250, 0));
            Entries[367] = Image(31, 23, Frame(31, 23, 200, 0));
            Entries[410] = Image(8, 8, Frame(8, 8, 240, 220));
            Entries[411] = Image(8, 8, Frame(8, 8, 240, 140));
            Entries[412] = Image(62, 8, Frame(62, 8, 250, 0));
            Entries[228] = Image(72, 128, Frame(72, 128, 250, 16));
            Entries[229] = Image(72, 128, Frame(72, 128, 250, 16));
            for (int id = 226; id <= 231; id += id == 227 ? 3 : 1)
            {
                Entries[id] = Image(72, 72, Frame(72, 72, 250, 4));
            }
            Entries[224] = ScreenFrame();
            Entries[225] = ScreenFrame();
            for (int level = 1; level <= 12; level++)
            {
                File.WriteAllBytes(Path.Combine(dataFolder, "hmap" + level.ToString("d2") + ".war"), Flic(320, 100, 8));
                File.WriteAllBytes(Path.Combine(dataFolder, "omap" + level.ToString("d2") + ".war"), Flic(320, 100, 8));
            }
        }

        /// <summary>
        /// A level for player race and opponent race: 5000 gold and lumber each, the player's
        /// town hall, farm, two peasants and two fighters in the top left, the opponent's in the
        /// bottom right, and a gold mine; won by killing all enemies. A custom map keeps its
        /// objects as one spot list of human types, which take the races chosen for the game,
        /// without the fighters and the conjurer: its armies are a table of seven spot lists a
        /// side, one for each entry of the army page (footmen, archers, knights, catapults,
        /// conjurers, clerics, peasants), nine spots each in a row.
        /// </summary>
        private static byte[] Level(short race, short opponentRace, short nextLevel, bool custom = false)
        {
            var data = new byte[3000];
            var writer = new BinaryWriter(new MemoryStream(data));
            for (int player = 0; player < 5; player++)
            {
                Put(writer, 92 + player * 4, 5000);
                Put(writer, 112 + player * 4, 5000);
            }
            // The opponent of a campaign or demo level is the computer (AI type 1 at byte 137);
            // a custom map's opponent may be a network player, so it is left at 0. The AI timers
            // of barracks and town halls (byte 54 on, by structure type - 32) count idle rounds.
            data[137] = (byte)(custom ? 0 : 1);
            Put(writer, 54 + 2 * 2, 150);
            Put(writer, 54 + 3 * 2, 150);
            Put(writer, 54 + 8 * 2, 300);
            Put(writer, 54 + 9 * 2, 300);
            Put(writer, 132, race);
            Put(writer, 134, opponentRace);
            Put(writer, 142, (short)2);
            Put(writer, 200, (short)2);
            Put(writer, 202, nextLevel);
            Put(writer, 204, (short)0);
            Put(writer, 206, (short)0);
            Put(writer, 208, MapTiles);
            Put(writer, 210, MapLogic);
            Put(writer, 212, TileCells);
            Put(writer, 214, Tileset);
            Put(writer, 216, LevelPalette);
            var objects = new List<byte>();
            Place(objects, 2, 2, 40 + race, 0);
            Place(objects, 2, 6, 32 + race, 0);
            Place(objects, 2, 9, 32 + race, 0);
            Place(objects, 6, 3, 2 + race, 0);
            Place(objects, 6, 4, 2 + race, 0);
            if (!custom)
            {
                Place(objects, 7, 3, race, 0);
                Place(objects, 7, 4, race, 0);
                Place(objects, 8, 4, 10 + race, 0);
            }
            Place(objects, 10, 2, 50, 4);
            objects.AddRange(new byte[] { 254, 100 });
            Place(objects, 45, 55, 50, 4);
            objects.AddRange(new byte[] { 254, 100 });
            Place(objects, 54, 54, 40 + opponentRace, 1);
            Place(objects, 54, 58, 32 + opponentRace, 1);
            Place(objects, 57, 58, 32 + opponentRace, 1);
            Place(objects, 49, 50, 34 + opponentRace, 1);
            Place(objects, 52, 55, 2 + opponentRace, 1);
            if (!custom)
            {
                Place(objects, 51, 55, opponentRace, 1);
                Place(objects, 51, 56, opponentRace, 1);
            }
            objects.Add(255);
            if (custom)
            {
                Put(writer, 220, (short)228);
                Put(writer, 222, (short)-1);
                int at = 228 + objects.Count;
                for (int side = 0; side < 2; side++)
                {
                    Put(writer, 224 + side * 2, (short)at);
                    var lists = new List<byte>();
                    int[] kinds = { 0, 8, 6, 4, 10, 12, 2 };
                    for (int entry = 0; entry < 7; entry++)
                    {
                        Put(writer, at + entry * 2, (short)(at + 14 + lists.Count));
                        for (int i = 0; i < 9; i++)
                        {
                            Place(lists, side == 0 ? 7 + i : 40 + i, (side == 0 ? 6 : 44) + entry, kinds[entry], side);
                        }
                        lists.Add(255);
                    }
                    lists.CopyTo(data, at + 14);
                    at += 14 + lists.Count;
                }
            }
            objects.CopyTo(data, custom ? 228 : 220);
            return data;
        }

        /// <summary>
        /// The logic map: each side's roads, a row and a column through the corner of its town
        /// hall (the player's at 5, the opponent's at 53), where new buildings may be placed, and
        /// a forest of each side, where workers cut lumber.
        /// </summary>
        private static byte[] LogicMap()
        {
            var logic = new byte[64 * 64 * 2];
            for (int i = 1; i <= 9; i++)
            {
                logic[(5 * 64 + i) * 2] = logic[(i * 64 + 5) * 2] = 1;
                logic[(53 * 64 + 63 - i) * 2] = logic[((63 - i) * 64 + 53) * 2] = 2;
            }
            foreach (var (x, y) in Forests())
            {
                logic[(y * 64 + x) * 2] = 0x80;
            }
            return logic;
        }

        /// <summary>
        /// The forest cells: two by five beside the player's farms, and the same beside the
        /// opponent's town hall.
        /// </summary>
        private static IEnumerable<(int, int)> Forests()
        {
            for (int y = 0; y < 5; y++)
            {
                for (int x = 0; x < 2; x++)
                {
                    yield return (x, 6 + y);
                    yield return (62 + x, 54 + y);
                }
            }
        }

        /// <summary>
        /// An object at map cell x, y: its pixel position in units of 8, its type and its player.
        /// </summary>
        private static void Place(List<byte> objects, int x, int y, int type, int player)
        {
            objects.AddRange(new[] { (byte)(x * 2), (byte)(y * 2), (byte)type, (byte)player });
        }

        private static void Put(BinaryWriter writer, int offset, short value)
        {
            writer.BaseStream.Position = offset;
            writer.Write(value);
        }

        private static void Put(BinaryWriter writer, int offset, int value)
        {
            writer.BaseStream.Position = offset;
            writer.Write(value);
        }

        /// <summary>
        /// Seven 8x8 tiles of 64 bytes each, one colour each: a light and a dark field, a forest,
        /// a road, a wall, a damaged wall and rubble.
        /// </summary>
        private static byte[] Tiles()
        {
            var tiles = new byte[65536];
            byte[] colours = { 60, 52, 20, 110, 220, 160, 36 };
            for (int i = 0; i < 64 * colours.Length; i++)
            {
                tiles[i] = colours[i / 64];
            }
            return tiles;
        }

        /// <summary>
        /// Map tile 0 is four light tiles, map tile 1 four dark ones (descriptor 0x20 points at
        /// the second 8x8 tile), map tile 2 four forest ones, 9 the road and 10 to 12 the wall's
        /// frames, from whole to rubble.
        /// </summary>
        private static byte[] TileCellTable()
        {
            var cells = new byte[16384];
            int[] mapTiles = { 1, 2, 9, 10, 11, 12 };
            for (int tile = 0; tile < mapTiles.Length; tile++)
            {
                for (int i = 0; i < 4; i++)
                {
                    cells[mapTiles[tile] * 8 + i * 2] = (byte)(0x20 * (tile + 1));
                }
            }
            return cells;
        }

        /// <summary>
        /// The wall's frames from map tile 10 on (entry 1 is tile 10): the count a size, then two
        /// words an entry, the second the next frame when hit, with 0x1000 while it is still a wall.
        /// Whole, damaged, then rubble, the last frame, which is its own next.
        /// </summary>
        private static byte[] WallFrames()
        {
            return new byte[] { 2, 0, 4, 0, 0, 0, 0, 0, 0, 0, 2, 0x10, 0, 0, 3, 0, 0, 0, 3, 0 };
        }

        /// <summary>
        /// A checkerboard of 4x4-cell squares of map tiles 0 and 1, and the forests.
        /// </summary>
        private static byte[] MapTileNumbers()
        {
            var map = new byte[64 * 64 * 2];
            for (int y = 0; y < 64; y++)
            {
                for (int x = 0; x < 64; x++)
                {
                    map[(y * 64 + x) * 2] = (byte)((x / 4 + y / 4) % 2);
                }
            }
            foreach (var (x, y) in Forests())
            {
                map[(y * 64 + x) * 2] = 2;
            }
            return map;
        }

        /// <summary>
        /// One 16-bit offset for each of the 52 object and 12 bullet types. The objects' all go to
        /// one table of six scripts by animation index: standing (show frame 0, wait 4 ticks, end), and walking
        /// one cell (the action's animation call that picks the cell, eight 2-pixel steps, then end);
        /// the bullets' to a table of two: a one-tick step and an eight-tick showing.
        /// </summary>
        private static byte[] AnimationScripts()
        {
            var data = new List<byte>();
            for (int type = 0; type < 64; type++)
            {
                data.AddRange(BitConverter.GetBytes((short)128));
            }
            int scripts = 128 + 6 * 2;
            var stand = new List<byte> { 4, 0, 1, 4, 0 };
            var walk = new List<byte> { 9 };
            for (int step = 0; step < 8; step++)
            {
                walk.AddRange(new byte[] { 6, 2, (byte)(step % 5), 1, 1 });
            }
            walk.Add(0);
            var act = new List<byte> { 4, 5, 1, 3, 9, 4, 0, 1, 3, 0 };
            int walkAt = scripts + stand.Count;
            int actAt = walkAt + walk.Count;
            foreach (int at in new[] { scripts, scripts, scripts, walkAt, actAt, scripts })
            {
                data.AddRange(BitConverter.GetBytes((ushort)at));
            }
            data.AddRange(stand);
            data.AddRange(walk);
            data.AddRange(act);
            // The bullets' table: a step of one tick, and a showing of eight.
            int bullets = data.Count;
            for (int type = 52; type < 64; type++)
            {
                data[type * 2] = (byte)bullets;
                data[type * 2 + 1] = (byte)(bullets >> 8);
            }
            data.AddRange(BitConverter.GetBytes((ushort)(bullets + 4)));
            data.AddRange(BitConverter.GetBytes((ushort)(bullets + 9)));
            data.AddRange(new byte[] { 4, 0, 1, 1, 0, 4, 0, 1, 8, 0 });
            return data.ToArray();
        }

        /// <summary>
        /// A sprite table of count frames in a width by height box, all the same framed square.
        /// </summary>
        private static byte[] SpriteTable(int count, int width, int height, byte color)
        {
            var data = new List<byte> { (byte)count, (byte)(count >> 8), (byte)width, (byte)height };
            int pixels = 4 + count * 8;
            for (int i = 0; i < count; i++)
            {
                data.AddRange(new byte[] { 0, 0, (byte)width, (byte)height });
                data.AddRange(BitConverter.GetBytes(pixels));
            }
            var frame = Frame(width, height, 250, color);
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    data.Add(frame(x, y));
                }
            }
            return data.ToArray();
        }

        /// <summary>
        /// The frame around the map, drawn over it with colour 0 clear: the top bar, the right
        /// edge and the bottom bar where the messages show.
        /// </summary>
        private static byte[] ScreenFrame()
        {
            return Image(320, 200, (x, y) => x >= 72 && x < 312 && y >= 12 && y < 188 ? (byte)0 : (y >= 188 ? (byte)12 : (byte)20));
        }
    }
}
