/*
 * Parses one object record from level data. A leading 255 ends the list and leaves the position
 * unmoved. Otherwise four bytes give x, y, type and player. An optional 254 marker adds a gold
 * byte.
 */
namespace WinWar.Core.Core
{
    public class SpotObject
    {
        public static SpotObject Create(s_LevelData levelData)
        {
            int firstByte = levelData.PeekByte();
            if (firstByte == 255)
            {
                return null;
            }

            var spotObject = new SpotObject();

            // Coordinates are bytes times 8: a byte of 10 gives 80.
            spotObject.posX = firstByte * 8;
            levelData.Position++;

            spotObject.posY = levelData.ReadByte() * 8;

            spotObject.type = levelData.ReadByte();
            spotObject.playerId = levelData.ReadByte();
            if (levelData.PeekByte() == 254)
            {
                // Gold is the byte after the marker times 256, e.g. 3 gives 768. The position then
                // skips the marker and that byte.
                spotObject.GoldAmount = levelData.ReadByte(levelData.Position + 1) * 256;
                levelData.Position += 2;
            }

            return spotObject;
        }

        public int posX { get; set; }
        public int posY { get; set; }
        public byte type { get; set; }
        public byte playerId { get; set; }
        public int GoldAmount { get; set; }
    }
}
