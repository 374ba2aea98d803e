// Writes a placeholder for the game's data file, which can't be had here: the same archive format
// (see WarFile), with blank art and plain data for each resource the game reads.
using System;
using System.Collections.Generic;
using System.IO;

namespace DataMaker
{
    internal static partial class Program
    {
        private static readonly SortedDictionary<int, byte[]> Entries = new SortedDictionary<int, byte[]>();

        private static void Main(string[] args)
        {
            string path = args.Length > 0 ? args[0] : Path.Combine("stubs", "DATA", "DATA.WAR");
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));

            Entries[262] = Palette();
            Entries[215] = Font(7);
            // The small font's nine lines fit the 72-pixel minimap panel from y 6, a line its height
            // plus one.
            Entries[216] = Font(6);
            for (int id = 265; id <= 280; id++)
            {
                Entries[id] = Cursor();
            }
            Entries[218] = Image(320, 200, Frame(320, 200, 250, 0));
            Entries[219] = Palette();
            Menus();
            Levels(Path.GetDirectoryName(path));
            Sounds(Path.GetDirectoryName(Path.GetDirectoryName(Path.GetFullPath(path))));

            File.WriteAllBytes(path, Archive());
            Console.WriteLine("wrote " + path);
            foreach (string movie in new[] { "hintro1", "hintro2", "ointro1", "ointro2", "ointro3", "cave1", "cave2", "cave3", "title" })
            {
                File.WriteAllBytes(Path.Combine(Path.GetDirectoryName(path), movie + ".war"), Flic(320, 100, 8));
            }
        }

        /// <summary>
        /// The archive id, the entry count, then an offset an entry and the entries, each plain
        /// after its 4-byte size.
        /// </summary>
        private static byte[] Archive()
        {
            int count = 0;
            foreach (int id in Entries.Keys)
            {
                count = id + 1;
            }
            var stream = new MemoryStream();
            var writer = new BinaryWriter(stream);
            writer.Write(24);
            writer.Write((ushort)count);
            writer.Write((ushort)0);
            int offset = 8 + count * 4;
            for (int id = 0; id < count; id++)
            {
                writer.Write(offset);
                offset += 4 + Entry(id).Length;
            }
            for (int id = 0; id < count; id++)
            {
                writer.Write(Entry(id).Length);
                writer.Write(Entry(id));
            }
            return stream.ToArray();
        }

        private static byte[] Entry(int id)
        {
            return Entries.TryGetValue(id, out var body) ? body : new byte[0];
        }

        /// <summary>
        /// 256 greys, as 6-bit VGA values.
        /// </summary>
        private static byte[] Palette()
        {
            var palette = new byte[768];
            for (int i = 0; i < 768; i++)
            {
                palette[i] = (byte)(i / 3 / 4);
            }
            return palette;
        }

        /// <summary>
        /// Characters 32 to 255, each a filled box 5 pixels wide with a 1-pixel gap after it; the
        /// space is blank.
        /// </summary>
        private static byte[] Font(int height)
        {
            const int first = 32;
            const int width = 6;
            const int bytesX = 2;
            var body = new List<byte> { first, bytesX, (byte)height, 0 };
            int glyphOffset = (256 - first) * 3;
            for (int ch = first; ch < 256; ch++)
            {
                body.Add((byte)(glyphOffset & 0xFF));
                body.Add((byte)(glyphOffset >> 8));
                body.Add(width);
                glyphOffset += height * bytesX;
            }
            for (int ch = first; ch < 256; ch++)
            {
                for (int row = 0; row < height; row++)
                {
                    bool blank = ch == ' ' || row == height - 1;
                    // Four 2-bit pixels a byte, the first in the low bits: colour 1 for pixels 0
                    // to 4, pixel 5 left clear.
                    body.Add(blank ? (byte)0 : (byte)0x55);
                    body.Add(blank ? (byte)0 : (byte)0x01);
                }
            }
            return body.ToArray();
        }

        /// <summary>
        /// The hot spot, then an 8x8 image with a one-pixel frame.
        /// </summary>
        private static byte[] Cursor()
        {
            var body = new List<byte> { 0, 0, 0, 0 };
            body.AddRange(Image(8, 8, Frame(8, 8, 255, 0)));
            return body.ToArray();
        }

        /// <summary>
        /// Colour frame on a one-pixel edge and fill inside.
        /// </summary>
        private static Func<int, int, byte> Frame(int width, int height, byte frame, byte fill)
        {
            return (x, y) => x == 0 || y == 0 || x == width - 1 || y == height - 1 ? frame : fill;
        }

        private const short ButtonImage = 600;
        private const short ButtonPressedImage = 601;
        private const short WideDialogImage = 602;
        private const short DialogImage = 603;
        private const short ListImage = 604;
        private const short GamePanelImage = 605;
        private const short SmallButtonImage = 606;
        private const short SmallButtonPressedImage = 607;
        private const short MenuBackground = 581;

        /// <summary>
        /// The main menu's images and the panels of the main menu and the pages it opens.
        /// </summary>
        private static void Menus()
        {
            Entries[260] = Image(320, 70, Frame(320, 70, 250, 16));
            Entries[245] = Image(320, 130, Frame(320, 130, 250, 8));
            Entries[ButtonImage] = Image(130, 15, Frame(130, 15, 250, 40));
            Entries[ButtonPressedImage] = Image(130, 15, Frame(130, 15, 250, 80));
            Entries[DialogImage] = Image(200, 80, Frame(200, 80, 250, 24));
            Entries[WideDialogImage] = Image(290, 80, Frame(290, 80, 250, 24));
            Entries[ListImage] = Image(216, 160, Frame(216, 160, 250, 24));
            Entries[GamePanelImage] = Image(180, 170, Frame(180, 170, 250, 24));
            Entries[SmallButtonImage] = Image(70, 15, Frame(70, 15, 250, 40));
            Entries[SmallButtonPressedImage] = Image(70, 15, Frame(70, 15, 250, 80));
            for (int id = 246; id <= 249; id++)
            {
                Entries[id] = Image(14, 14, Frame(14, 14, 250, (byte)(id % 2 == 0 ? 40 : 80)));
            }

            // The options and watch replay buttons are put 17 and 34 pixels under the third button,
            // so Quit sits lower.
            Entries[261] = ButtonsPanel("Main menu", new[] { "Start a new game", "Load existing game", "Replay introduction", "Quit" }, 3, 3, 111);
            Entries[380] = ButtonsPanel("Game type", new[] { "Single player", "Modem", "Network", "Direct link", "Cancel" }, 4, 4);
            Entries[381] = ButtonsPanel("Campaign", new[] { "Orcs", "Humans", "Pick a custom map", "Cancel" }, 3, 3);
            Entries[383] = ButtonsPanel("Custom game", new[] { "Start game", "Cancel", "Races", "Army", "Map" }, 0, 1);
            Entries[390] = ButtonsPanel("Linked game", new[] { "Start game", "Cancel", "Races", "Army", "Map" }, 0, 1);
            Entries[386] = ButtonsPanel("Modem", new[] { "Dial", "Cancel", "Setup modem" }, 0, 1);
            Entries[388] = ButtonsPanel("Direct link", new[] { "OK", "Cancel" }, 0, 1);

            var load = new Panel(ListImage) { Ok = 7, Cancel = 7, BeforeShow = 0 };
            var slots = new int[7];
            for (int i = 0; i < 7; i++)
            {
                slots[i] = load.Text("-");
            }
            load.AddLabel(0, 108, 4, "Load game");
            for (int i = 0; i < 7; i++)
            {
                load.AddControl(Panel.Button, 43, (short)(18 + i * 17), slots[i], (short)i, (short)('1' + i), ButtonImage, ButtonPressedImage);
            }
            load.AddControl(Panel.Button, 43, 140, load.Text("Cancel"), 7, 27, ButtonImage, ButtonPressedImage);
            Entries[372] = Entries[373] = load.Build();

            // The save page: each slot's button edits the name shown in the text box after it
            // (at most 24 characters) and, once the name is entered, saves in that slot.
            var save = new Panel(ListImage) { Ok = 7, Cancel = 7, BeforeShow = 0, BeforeClose = 1 };
            var saveNames = new int[7];
            for (int i = 0; i < 7; i++)
            {
                saveNames[i] = save.Text("");
            }
            save.AddLabel(0, 108, 4, "Save game");
            for (int i = 0; i < 7; i++)
            {
                save.AddControl(10, 43, (short)(18 + i * 17), saveNames[i], (short)i, (short)('1' + i), ButtonImage, ButtonPressedImage, 0, (short)i);
                save.AddControl(Panel.Label, 48, (short)(22 + i * 17), saveNames[i], 24, 0, ButtonImage, ButtonPressedImage);
            }
            save.AddControl(Panel.Button, 43, 140, save.Text("Cancel"), 7, 27, ButtonImage, ButtonPressedImage);
            Entries[391] = Entries[392] = save.Build();

            var message = new Panel(DialogImage) { Ok = 0, Cancel = 0 };
            message.AddArgumentLabel(100, 16, 0);
            message.AddControl(Panel.Button, 35, 58, message.Text("OK"), 0, (short)'O', ButtonImage, ButtonPressedImage);
            Entries[374] = message.Build();

            // The node page's own four controls come first: its OK and Cancel (which the network
            // page moves to x 10 and 80 and puts its server button above) and the steppers of the
            // number (the panel's first text, which the node page's procs edit). The main menu's
            // options page takes this panel without them and its procs, and keeps the number
            // (blank until the node page writes it) and the last OK and Cancel, which lie where
            // the network page puts the first ones.
            var node = new Panel(MenuBackground) { Ok = 0, Cancel = 1, BeforeShow = 0, BeforeClose = 1 };
            int number = node.Text(" ");
            node.AddLabel(0, 160, 4, "Network node");
            node.AddControl(Panel.Button, 30, 100, node.Text("OK"), 0, (short)'O', SmallButtonImage, SmallButtonPressedImage);
            node.AddControl(Panel.Button, 160, 100, node.Text("Cancel"), 1, (short)'C', SmallButtonImage, SmallButtonPressedImage);
            node.AddControl(6, 120, 40, number, 2, 0, 246, 247, 2);
            node.AddControl(6, 186, 40, number, 3, 0, 248, 249, 2);
            node.AddControl(Panel.Label, 150, 43, number, 32, 0, ButtonImage, ButtonPressedImage);
            node.AddControl(Panel.Button, 10, 100, node.Text("OK"), 0, (short)'O', SmallButtonImage, SmallButtonPressedImage);
            node.AddControl(Panel.Button, 80, 100, node.Text("Cancel"), 1, (short)'C', SmallButtonImage, SmallButtonPressedImage);
            Entries[389] = node.Build();

            // The connection page: its close proc (argument 0) finds the opponent and returns
            // once the session has started or failed; Esc or C cancels the wait.
            var connection = new Panel(MenuBackground) { Ok = 0, Cancel = 1, SomeProc = 0 };
            connection.AddLabel(0, 160, 40, "Looking for the other player...");
            connection.AddControl(Panel.Button, 95, 100, connection.Text("@1C@2ancel"), 1, (short)'C', ButtonImage, ButtonPressedImage);
            Entries[397] = connection.Build();

            // The custom game's pages: the map (a list of the maps of the type picked, and the
            // type buttons, panel arguments 1 to 4), the races (the player's and the opponent's,
            // arguments 0 and 1) and the armies (seven counts a side, arguments 0 to 13).
            var map = new Panel(MenuBackground) { Ok = 0, Cancel = 1, BeforeShow = 6 };
            foreach (string group in new[] { "Small", "Medium", "Large" })
            {
                for (int i = 1; i <= 7; i++)
                {
                    map.Text(group + " map " + i);
                }
                map.EndTextGroup();
            }
            foreach (string random in new[] { "Small or medium", "Any size", "Random small", "Random medium", "Random large" })
            {
                map.Text(random);
            }
            map.EndTextGroup();
            map.AddLabel(0, 160, 4, "Map");
            // The list's rows are as wide as its image, less the 3-pixel margins.
            map.AddControl(5, 20, 16, -1, 0, 0, DialogImage, DialogImage, 0, 194);
            string[] types = { "Small", "Medium", "Large", "Random" };
            for (short i = 0; i < 4; i++)
            {
                map.AddControl(6, 240, (short)(16 + i * 20), map.Text(types[i]), (short)(i + 1), 0, SmallButtonImage, SmallButtonPressedImage);
            }
            map.AddControl(Panel.Button, 20, 108, map.Text("OK"), 0, (short)'O', ButtonImage, ButtonPressedImage);
            map.AddControl(Panel.Button, 170, 108, map.Text("Cancel"), 1, (short)'C', ButtonImage, ButtonPressedImage);
            Entries[384] = map.Build();

            for (int side = 0; side < 2; side++)
            {
                var races = new Panel(MenuBackground) { Ok = 0, Cancel = 1 };
                int raceNames = races.Text("Humans");
                races.Text("Orcs");
                races.EndTextGroup();
                races.AddLabel(0, 160, 4, "Races");
                string[] sides = side == 0 ? new[] { "Your race", "Opponent" } : new[] { "Opponent", "Your race" };
                for (short i = 0; i < 2; i++)
                {
                    races.AddLabel(1, 60, (short)(32 + i * 25), sides[i]);
                    races.AddStepper(1, 180, (short)(30 + i * 25), 2, i, 246, 247);
                    races.AddStepper(2, 210, (short)(30 + i * 25), 2, i, 248, 249);
                    races.AddCombo(260, (short)(32 + i * 25), i, raceNames);
                }
                races.AddControl(Panel.Button, 20, 108, races.Text("OK"), 0, (short)'O', ButtonImage, ButtonPressedImage);
                races.AddControl(Panel.Button, 170, 108, races.Text("Cancel"), 1, (short)'C', ButtonImage, ButtonPressedImage);
                Entries[406 + side] = races.Build();
            }

            // The races' pictures beside a linked game's army page.
            Entries[472] = Image(120, 60, Frame(120, 60, 250, 40));
            Entries[473] = Image(120, 60, Frame(120, 60, 250, 80));
            var army = new Panel(MenuBackground) { Ok = 0, Cancel = 1, BeforeShow = 17, ClickProc = 18 };
            army.AddLabel(0, 160, 4, "Armies");
            // A count c places c - 1 units of its kind, shown between its steppers.
            int counts = army.Text("0");
            for (int i = 0; i < 9; i++)
            {
                army.Text(i.ToString());
            }
            army.EndTextGroup();
            string[] kinds = { "Footmen", "Archers", "Knights", "Catapults", "Conjurers", "Clerics", "Peasants" };
            for (short i = 0; i < 7; i++)
            {
                army.AddLabel(1, 120, (short)(16 + i * 12), kinds[i]);
                army.AddStepper(1, 20, (short)(14 + i * 12), 10, i, 246, 247);
                army.AddCombo(42, (short)(16 + i * 12), i, counts);
                army.AddStepper(2, 50, (short)(14 + i * 12), 10, i, 248, 249);
                army.AddStepper(1, 240, (short)(14 + i * 12), 10, (short)(7 + i), 246, 247);
                army.AddCombo(262, (short)(16 + i * 12), (short)(7 + i), counts);
                army.AddStepper(2, 270, (short)(14 + i * 12), 10, (short)(7 + i), 248, 249);
            }
            // Each side's total (arguments 14 and 15), drawn again after each click.
            army.AddControl(11, 110, 98, -1, 14, 0, MenuBackground, MenuBackground);
            army.AddControl(11, 210, 98, -1, 15, 0, MenuBackground, MenuBackground);
            army.AddControl(Panel.Button, 20, 110, army.Text("OK"), 0, (short)'O', ButtonImage, ButtonPressedImage);
            army.AddControl(Panel.Button, 170, 110, army.Text("Cancel"), 1, (short)'C', ButtonImage, ButtonPressedImage);
            // The linked games' army pages (398 to 401, by the two races) are the same.
            Entries[398] = Entries[399] = Entries[400] = Entries[401] = Entries[402] = army.Build();

            for (int race = 0; race < 2; race++)
            {
                Entries[370 + race] = ButtonsPanel("Game menu", new[] { "Save game", "Load game", "Options", "Restart scenario", "Quit", "Continue" }, 5, 5, 0, GamePanelImage, 25, 22);
                Entries[393 + race] = ButtonsPanel("Quit", new[] { "Exit program", "Cancel", "Main menu" }, 0, 1, 0, DialogImage, 35, 18);
                // Wide enough for its longest question, the restart's (46 characters).
                var confirm = new Panel(WideDialogImage) { Ok = 0, Cancel = 1 };
                confirm.AddArgumentLabel(145, 16, 0);
                confirm.AddControl(Panel.Button, 10, 58, confirm.Text("OK"), 0, (short)'O', ButtonImage, ButtonPressedImage);
                confirm.AddControl(Panel.Button, 150, 58, confirm.Text("Cancel"), 1, (short)'C', ButtonImage, ButtonPressedImage);
                Entries[376 + race] = confirm.Build();
                var options = new Panel(GamePanelImage) { Ok = 0, Cancel = 1, ClickProc = 5, SomeProc = 6 };
                options.AddLabel(0, 90, 4, "Options");
                string[] names = { "Game speed", "Music", "Sound" };
                short[] maxValues = { 7, 101, 101 };
                for (short i = 0; i < 3; i++)
                {
                    options.AddLabel(1, 10, (short)(30 + i * 25), names[i]);
                    options.AddStepper(1, 120, (short)(28 + i * 25), maxValues[i], i, 246, 247);
                    options.AddStepper(2, 150, (short)(28 + i * 25), maxValues[i], i, 248, 249);
                }
                options.AddControl(Panel.Button, 25, 110, options.Text("OK"), 0, (short)'O', ButtonImage, ButtonPressedImage);
                options.AddControl(Panel.Button, 25, 135, options.Text("Cancel"), 1, (short)'C', ButtonImage, ButtonPressedImage);
                Entries[378 + race] = options.Build();
            }
        }

        /// <summary>
        /// A page of buttons under a title over the menu background: button i closes the page
        /// with id i, its hot key the first letter; ok and cancel are the ids of Enter and Esc.
        /// </summary>
        private static byte[] ButtonsPanel(string title, string[] buttons, short ok, short cancel, int lastY = 0, short background = MenuBackground, short x = 95, int step = 20)
        {
            var panel = new Panel(background) { Ok = ok, Cancel = cancel };
            panel.AddLabel(0, (short)(x + 65), 4, title);
            for (int i = 0; i < buttons.Length; i++)
            {
                int y = lastY != 0 && i == buttons.Length - 1 ? lastY : step + i * step;
                panel.AddControl(Panel.Button, x, (short)y, panel.Text("@1" + buttons[i].Substring(0, 1) + "@2" + buttons[i].Substring(1)), (short)i, (short)char.ToUpper(buttons[i][0]), ButtonImage, ButtonPressedImage);
            }
            return panel.Build();
        }

        /// <summary>
        /// A blank FLIC movie: a 128-byte header, a first frame with a grey palette and a black
        /// picture, then frames that change nothing, and the ring frame back to the start.
        /// </summary>
        private static byte[] Flic(int width, int height, int frames)
        {
            var stream = new MemoryStream();
            var writer = new BinaryWriter(stream);
            writer.Write(new byte[128]);
            int first = (int)stream.Position;
            var palette = new byte[4 + 768];
            palette[0] = 1;
            for (int i = 0; i < 768; i++)
            {
                palette[4 + i] = (byte)(i / 3);
            }
            FlicFrame(writer, new[] { FlicChunk(4, palette), FlicChunk(16, new byte[width * height]) });
            int second = (int)stream.Position;
            for (int i = 1; i <= frames; i++)
            {
                FlicFrame(writer, new byte[0][]);
            }
            stream.Position = 0;
            writer.Write((int)stream.Length);
            writer.Write((ushort)0xAF12);
            writer.Write((ushort)frames);
            writer.Write((ushort)width);
            writer.Write((ushort)height);
            writer.Write((ushort)8);
            writer.Write((ushort)3);
            writer.Write(5);
            writer.Write((ushort)0);
            stream.Position = 80;
            writer.Write(first);
            writer.Write(second);
            return stream.ToArray();
        }

        private static void FlicFrame(BinaryWriter writer, byte[][] chunks)
        {
            int size = 16;
            foreach (byte[] chunk in chunks)
            {
                size += chunk.Length;
            }
            writer.Write(size);
            writer.Write((ushort)0xF1FA);
            writer.Write((short)chunks.Length);
            writer.Write(new byte[8]);
            foreach (byte[] chunk in chunks)
            {
                writer.Write(chunk);
            }
        }

        private static byte[] FlicChunk(short type, byte[] data)
        {
            var chunk = new byte[6 + data.Length];
            BitConverter.GetBytes(chunk.Length).CopyTo(chunk, 0);
            BitConverter.GetBytes(type).CopyTo(chunk, 4);
            data.CopyTo(chunk, 6);
            return chunk;
        }

        /// <summary>
        /// The 4-byte size header and the pixels, row after row.
        /// </summary>
        private static byte[] Image(int width, int height, Func<int, int, byte> pixel)
        {
            var body = new List<byte> { (byte)width, (byte)(width >> 8), (byte)height, (byte)(height >> 8) };
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    body.Add(pixel(x, y));
                }
            }
            return body.ToArray();
        }
    }
}
