/*
 * Stores 256 three-byte colours with a write cursor. After SetIndex(2), three WriteVal calls fill
 * colour 2 and a fourth moves on to colour 3; writing past colour 255 throws.
 */
namespace WinWar.Core;

public class VideoPalette
{
    int _index = 0;
    byte[][] _body = new byte[256][];
    public VideoPalette()
    {
        for (int i = 0; i < _body.Length; i++)
        {
            _body[i] = new byte[3];
        }
    }
    public byte[] GetColor(int index)
    {
        return _body[index];
    }

    public void SetIndex(int index)
    {
        _index = index * 3;
    }

    public void WriteVal(byte val)
    {
        _body[_index / 3][_index % 3] = val;
        _index++;
    }

    public static VideoPalette Instance = new VideoPalette();
}
