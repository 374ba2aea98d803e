/*
 * One screen layer: a rectangle, its image, the routine that draws it, and Active_old as the raw
 * on/off value. Each extension grows the shared VideoProc.V_DRAW_AREA box to cover the layer, so
 * the box becomes the union of every rectangle extended since the last reset.
 */
namespace WinWar.Core.VideoSystem
{
    public class s_VideoLayer
    {
        public short Active_old { get; set; }
        public short PosX { get; set; }
        public short PosY { get; set; }
        public short SizeX { get; set; }
        public short SizeY { get; set; }
        public WarImage ImagePtr;
        public ProcessImageDelegate ProcessProc;

        public bool Active
        {
            get
            {
                return Active_old != 0;
            }
            set
            {
                // Setting Active to true or to false both extend the draw area, so a layer that is
                // switched off still adds its rectangle.
                Active_old = value ? (short)1 : (short)0;
                w_ExtendDrawArea();
            }
        }

        public s_VideoLayer()
        {
        }

        public s_VideoLayer(short active, short posX, short posY, short sizeX, short sizeY, WarImage imagePtr, ProcessImageDelegate processProc)
        {
            this.Active_old = active;
            this.PosX = posX;
            this.PosY = posY;
            this.SizeX = sizeX;
            this.SizeY = sizeY;
            this.ImagePtr = imagePtr;
            this.ProcessProc = processProc;
        }

        internal void w_ExtendDrawAreaIfNeeded()
        {
            if (Active_old != 0)
                w_ExtendDrawArea();
        }

        /// <summary>
        /// Widens the draw area to include this layer. After a reset to Left 32767 and Right
        /// -32768, a layer at PosX 10 with SizeX 20 sets Left to 10, Right to 29 and Width to 20.
        /// </summary>
        internal void w_ExtendDrawArea()
        {
            short tmp = this.PosX;
            if (this.PosX < VideoProc.V_DRAW_AREA.Left)
            {
                VideoProc.V_DRAW_AREA.Left = tmp;
            }

            tmp = this.PosY;
            if (this.PosY < VideoProc.V_DRAW_AREA.Top)
            {
                VideoProc.V_DRAW_AREA.Top = tmp;
            }

            tmp = (short)(this.PosX + this.SizeX - 1);
            if (tmp > VideoProc.V_DRAW_AREA.Right)
            {
                VideoProc.V_DRAW_AREA.Right = tmp;
            }

            tmp = (short)(this.PosY + this.SizeY - 1);
            if (tmp > VideoProc.V_DRAW_AREA.Bottom)
            {
                VideoProc.V_DRAW_AREA.Bottom = tmp;
            }

            VideoProc.V_DRAW_AREA.Width = (short)(VideoProc.V_DRAW_AREA.Right - VideoProc.V_DRAW_AREA.Left + 1);
            VideoProc.V_DRAW_AREA.Height = (short)(VideoProc.V_DRAW_AREA.Bottom - VideoProc.V_DRAW_AREA.Top + 1);
        }
    }
}
