using System.Collections.Generic;
using System.IO;
using System.Text;

namespace DataMaker
{
    /// <summary>
    /// A menu panel resource as MenuPanel reads it: a header of offsets to the panel image, the
    /// image table, the text table, the background record, the labels and the controls.
    /// </summary>
    internal class Panel
    {
        internal const short Button = 0;
        internal const short Label = 8;

        private readonly List<short> _images = new List<short>();
        private readonly List<string> _texts = new List<string>();
        private readonly List<short[]> _labels = new List<short[]>();
        private readonly List<object[]> _controls = new List<object[]>();
        private readonly short _background;

        internal short Ok;
        internal short Cancel = -1;
        internal int BeforeShow = -1;
        internal int BeforeClose = -1;
        internal int ClickProc = -1;
        internal int SomeProc = -1;

        /// <summary>
        /// A panel on the image resource background (581 copies the menu background).
        /// </summary>
        internal Panel(short background)
        {
            _background = background;
            _images.Add(background);
        }

        /// <summary>
        /// A text of the panel; the first ones added come first in its text list.
        /// </summary>
        internal int Text(string text)
        {
            _texts.Add(text);
            return _texts.Count - 1;
        }

        /// <summary>
        /// Ends a group of texts in the text list (a list control shows one group at a time).
        /// </summary>
        internal void EndTextGroup()
        {
            _texts.Add(null);
        }

        /// <summary>
        /// A label: type 0 centred on x, 1 from x, 2 ending at x.
        /// </summary>
        internal void AddLabel(short type, short x, short y, string text)
        {
            _labels.Add(new short[] { type, x, y, (short)Text(text) });
        }

        /// <summary>
        /// A label centred on x showing the panel argument at index argument.
        /// </summary>
        internal void AddArgumentLabel(short x, short y, short argument)
        {
            _labels.Add(new short[] { 3, x, y, argument });
        }

        internal void AddControl(short type, short x, short y, int text, short btnId, short hotKey, short image, short pressedImage, short flags = 0, short field8 = 0)
        {
            if (!_images.Contains(image))
            {
                _images.Add(image);
            }
            if (!_images.Contains(pressedImage))
            {
                _images.Add(pressedImage);
            }
            _controls.Add(new object[] { type, flags, x, y, text, btnId, hotKey, image, pressedImage, field8 });
        }

        /// <summary>
        /// A decrease (type 1) or increase (type 2) button of the panel argument at index
        /// argument, whose values run from 0 to maxValue - 1.
        /// </summary>
        internal void AddStepper(short type, short x, short y, short maxValue, short argument, short image, short pressedImage)
        {
            AddControl(type, x, y, -1, argument, 0, image, pressedImage);
            _controls[_controls.Count - 1][4] = (ushort)maxValue | 0x10000;
        }

        /// <summary>
        /// A combo box centred on x showing, from the text group that starts at text firstText, the
        /// entry that the panel argument at index argument picks.
        /// </summary>
        internal void AddCombo(short x, short y, short argument, int firstText)
        {
            AddControl(3, x, y, -1, argument, 0, _background, _background);
            _controls[_controls.Count - 1][4] = firstText | 0x20000;
        }

        internal byte[] Build()
        {
            var stream = new MemoryStream();
            var writer = new BinaryWriter(stream);
            writer.Write(new byte[42]);
            int imageOffset = Position(writer);
            writer.Write(0);
            int imagesOffset = Position(writer);
            foreach (short image in _images)
            {
                writer.Write(image);
                writer.Write((short)0);
                writer.Write(0);
            }
            writer.Write((short)-1);
            writer.Write(new byte[6]);
            var textOffsets = new List<int>();
            foreach (string text in _texts)
            {
                textOffsets.Add(text == null ? -1 : Position(writer));
                if (text != null)
                {
                    writer.Write(Encoding.ASCII.GetBytes(text + "\0"));
                }
            }
            int textsOffset = Position(writer);
            foreach (int offset in textOffsets)
            {
                writer.Write(offset);
            }
            writer.Write(-1);
            writer.Write(-1);
            int backOffset = Position(writer);
            writer.Write(imagesOffset);
            writer.Write(Ok);
            writer.Write(Cancel);
            writer.Write(ClickProc);
            writer.Write(BeforeShow);
            writer.Write(SomeProc);
            writer.Write(BeforeClose);
            var argumentOffsets = new List<int>();
            foreach (short[] label in _labels)
            {
                argumentOffsets.Add(Position(writer));
                writer.Write(label[3]);
            }
            int labelsOffset = Position(writer);
            for (int i = 0; i < _labels.Count; i++)
            {
                short[] label = _labels[i];
                writer.Write(label[0]);
                writer.Write(label[1]);
                writer.Write(label[2]);
                writer.Write(label[0] == 3 ? argumentOffsets[i] : textOffsets[label[3]]);
            }
            writer.Write((short)-1);
            writer.Write(new byte[8]);
            int controlsOffset = Position(writer);
            foreach (object[] control in _controls)
            {
                writer.Write((short)control[0]);
                writer.Write((short)control[1]);
                writer.Write((short)control[2]);
                writer.Write((short)control[3]);
                writer.Write((short)control[9]);
                writer.Write(imagesOffset + _images.IndexOf((short)control[7]) * 8);
                writer.Write(imagesOffset + _images.IndexOf((short)control[8]) * 8);
                int text = (int)control[4];
                writer.Write(text < 0 ? 0 : (text & 0x10000) != 0 ? text & 0xFFFF : (text & 0x20000) != 0 ? textsOffset + (text & 0xFFFF) * 4 : textOffsets[text]);
                writer.Write((short)control[5]);
                writer.Write((short)0);
                writer.Write((short)control[6]);
            }
            writer.Write((short)-1);
            writer.Write(new byte[26]);
            stream.Position = 0;
            writer.Write((short)16);
            stream.Position = 10;
            writer.Write(imageOffset);
            stream.Position = 18;
            writer.Write(imagesOffset);
            stream.Position = 26;
            writer.Write(textsOffset);
            writer.Write(backOffset);
            writer.Write(labelsOffset);
            writer.Write(controlsOffset);
            return stream.ToArray();
        }

        private static int Position(BinaryWriter writer)
        {
            return (int)writer.BaseStream.Position;
        }
    }
}
