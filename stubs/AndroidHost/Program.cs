// Does Android's part for the app, as a console program: Android itself doesn't run here. It
// starts the app's launcher activity with its files folder set to a folder holding DATA/
// (default stubs/), lays its view out at 640x400, and passes it the events it reads from
// standard input, one a line:
//   down X Y, move X Y, up X Y   a touch at view pixel X, Y
//   key CODE                     a key pressed and released, by its scan code
//   keydown CODE, keyup CODE     a key pressed, or released, alone (to hold keys together)
//   wait MS                      a pause
//   shot FILE.png                the view drawn into a PNG file
//   sound FILE.wav               the last sound played written to a file; its volume and the
//                                count of sounds played shown
//   music FILE.mid               the last music played written to a file, and whether it plays
//   quit                         the end
// It works in the files folder, where the game reads its sound setup (CONFIG.WAR); the files
// it writes are named from the folder it was started in. It ends when the activity finishes or
// the input ends.
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using Android.App;
using Android.Graphics;
using Android.OS;
using Android.Views;

namespace AndroidHost
{
    internal class Program
    {
        private static void Main(string[] args)
        {
            var launcher = typeof(WinWarApp.Platfrom.MainActivity).Assembly.GetTypes()
                .First(t => t.GetCustomAttributes(typeof(ActivityAttribute), false).Cast<ActivityAttribute>().Any(a => a.MainLauncher));
            var activity = (Activity)Activator.CreateInstance(launcher);
            string start = Directory.GetCurrentDirectory();
            string filesFolder = Path.GetFullPath(args.Length > 0 ? args[0] : "stubs");
            Directory.SetCurrentDirectory(filesFolder);
            activity.FilesDir = new Java.IO.File(filesFolder);
            activity.PerformCreate(new Bundle());
            View view = activity.ContentView;
            view.Layout(0, 0, 640, 400);

            string line;
            while (!activity.IsFinishing && (line = Console.ReadLine()) != null)
            {
                string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0)
                {
                    continue;
                }
                switch (words[0])
                {
                    case "down":
                        view.DispatchTouchEvent(new MotionEvent(MotionEventActions.Down, float.Parse(words[1]), float.Parse(words[2])));
                        break;
                    case "move":
                        view.DispatchTouchEvent(new MotionEvent(MotionEventActions.Move, float.Parse(words[1]), float.Parse(words[2])));
                        break;
                    case "up":
                        view.DispatchTouchEvent(new MotionEvent(MotionEventActions.Up, float.Parse(words[1]), float.Parse(words[2])));
                        break;
                    case "key":
                        activity.DispatchKeyEvent(new KeyEvent(KeyEventActions.Down, int.Parse(words[1])));
                        activity.DispatchKeyEvent(new KeyEvent(KeyEventActions.Up, int.Parse(words[1])));
                        break;
                    case "keydown":
                        activity.DispatchKeyEvent(new KeyEvent(KeyEventActions.Down, int.Parse(words[1])));
                        break;
                    case "keyup":
                        activity.DispatchKeyEvent(new KeyEvent(KeyEventActions.Up, int.Parse(words[1])));
                        break;
                    case "wait":
                        Thread.Sleep(int.Parse(words[1]));
                        break;
                    case "shot":
                        var bitmap = Bitmap.CreateBitmap(view.Width, view.Height, Bitmap.Config.Argb8888);
                        view.Draw(new Canvas(bitmap));
                        File.WriteAllBytes(Path.Combine(start, words[1]), Png(bitmap));
                        break;
                    case "sound":
                        File.WriteAllBytes(Path.Combine(start, words[1]), Android.Media.MediaPlayer.LastSound ?? new byte[0]);
                        Console.WriteLine("sound " + (Android.Media.MediaPlayer.LastSound?.Length ?? 0) + " bytes, volume " + Android.Media.MediaPlayer.LastSoundVolume + ", " + Android.Media.MediaPlayer.SoundsStarted + " played");
                        break;
                    case "music":
                        File.WriteAllBytes(Path.Combine(start, words[1]), Android.Media.MediaPlayer.LastMusic ?? new byte[0]);
                        Console.WriteLine("music " + (Android.Media.MediaPlayer.LastMusic?.Length ?? 0) + " bytes, " + (Android.Media.MediaPlayer.IsMusicPlaying ? "playing" : "stopped") + ", volume " + Android.Media.MediaPlayer.LastMusicVolume);
                        break;
                    case "quit":
                        activity.Finish();
                        break;
                }
            }
            Console.WriteLine(activity.IsFinishing ? "finished" : "input ended");
            Environment.Exit(0);
        }

        /// <summary>
        /// The bitmap as an 8-bit RGB PNG.
        /// </summary>
        private static byte[] Png(Bitmap bitmap)
        {
            var pixels = new int[bitmap.Width * bitmap.Height];
            bitmap.GetPixels(pixels, 0, bitmap.Width, 0, 0, bitmap.Width, bitmap.Height);
            var raw = new MemoryStream();
            for (int y = 0; y < bitmap.Height; y++)
            {
                raw.WriteByte(0);
                for (int x = 0; x < bitmap.Width; x++)
                {
                    int color = pixels[y * bitmap.Width + x];
                    raw.WriteByte((byte)(color >> 16));
                    raw.WriteByte((byte)(color >> 8));
                    raw.WriteByte((byte)color);
                }
            }
            var packed = new MemoryStream();
            using (var zlib = new ZLibStream(packed, CompressionLevel.Optimal, true))
            {
                raw.Position = 0;
                raw.CopyTo(zlib);
            }
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            var header = new byte[13];
            BigEndian(header, 0, bitmap.Width);
            BigEndian(header, 4, bitmap.Height);
            header[8] = 8;
            header[9] = 2;
            Chunk(png, "IHDR", header);
            Chunk(png, "IDAT", packed.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        private static void Chunk(Stream png, string type, byte[] data)
        {
            var body = new byte[4 + data.Length];
            System.Text.Encoding.ASCII.GetBytes(type).CopyTo(body, 0);
            data.CopyTo(body, 4);
            var number = new byte[4];
            BigEndian(number, 0, data.Length);
            png.Write(number);
            png.Write(body);
            BigEndian(number, 0, (int)Crc32(body));
            png.Write(number);
        }

        private static void BigEndian(byte[] buffer, int offset, int value)
        {
            buffer[offset] = (byte)(value >> 24);
            buffer[offset + 1] = (byte)(value >> 16);
            buffer[offset + 2] = (byte)(value >> 8);
            buffer[offset + 3] = (byte)value;
        }

        private static uint Crc32(byte[] data)
        {
            uint crc = 0xFFFFFFFF;
            foreach (byte b in data)
            {
                crc ^= b;
                for (int i = 0; i < 8; i++)
                {
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
                }
            }
            return ~crc;
        }
    }
}
