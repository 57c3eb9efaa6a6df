/*
 * Holds one cell of a level grid: its row and column, how it reacts on contact, how it is drawn,
 * which faces stop movement, and a transformation matrix used by doors. Every cell starts blank
 * with an identity matrix, and MegaGrid's decoder then sets its type and calls UpdateRect.
 */
using SilverArcade.SilverSprite;
using SilverArcade.SilverSprite.Graphics;

namespace SuperTransformation
{
    public class Block
    {
        public int row, col;
        public CollisionTypes CollisionType;
        public DrawTypes DrawType;
        public Rectangle Rect;
        public Rectangle DrawRect;
        /// <summary>
        /// MegaGrid indexes these as 0 up, 1 down, 2 left and 3 right; a true entry stops a mover
        /// entering through that face.
        /// </summary>
        public bool[] SolidSides;
        public bool[] SpikeSides;
        public Matrix2D TransformationMatrix;
        public int DoorPointer;

        public enum CollisionTypes { Blank, Solid, Spikes, Door };
        public enum DrawTypes { LeftU, RightU, MiddleU, TopV, BottomV, MiddleV, Square, Blank, DoorNormal, DoorReflectH, DoorReflectV, DoorRotate90, DoorRotate180, DoorRotate270, DoorRotate270AfterReflectV, DoorReflectVAfterRotate90, PlatLeft, PlatMiddle, PlatRight, PlatSolo }

        public Block(int row, int col, int Size)
        {
            this.row = row;
            this.col = col;
            this.CollisionType = CollisionTypes.Blank;
            this.DrawType = DrawTypes.Blank;
            // The extra pixel makes neighbours overlap: with Size 32, column 2 spans x 64 to 97
            // and column 3 starts at 96.
            this.Rect = new Rectangle(col * Size, row * Size, Size + 1, Size + 1);
            this.DrawRect = this.Rect;


            SolidSides = new bool[4];
            SpikeSides = new bool[4];
            TransformationMatrix = Matrix2D.Identity();
        }


        /// <summary>
        /// Acts only on doors, shrinking Rect to the door size and placing it by rotation: at 0 it
        /// is centred and bottom-aligned, at 90 it is turned and pushed to the right edge, at 270
        /// it is turned and left at the top-left, and at other angles it stays at the top-left. The
        /// offsets add to the current position, so Rect must still start at the cell corner.
        /// </summary>
        public void UpdateRect()
        {
            if (CollisionType == CollisionTypes.Door)
            {

                this.Rect.Width = Game2D.DOOR_WIDTH;
                this.Rect.Height = Game2D.DOOR_HEIGHT;

                int degree = Player.GetDrawRotation(this.TransformationMatrix);
                if (degree == 0) this.Rect.Offset((Game2D.BLOCK_SIZE - Game2D.DOOR_WIDTH) / 2, Game2D.BLOCK_SIZE - Game2D.DOOR_HEIGHT);
                if (degree == 90)
                {
                    int x = this.Rect.Width, y = this.Rect.Height;
                    this.Rect.Width = y;
                    this.Rect.Height = x;
                    this.Rect.Offset(Game2D.BLOCK_SIZE - this.Rect.Width, 0);

                }
                if (degree == 270)
                {
                    int x = this.Rect.Width, y = this.Rect.Height;
                    this.Rect.Width = y;
                    this.Rect.Height = x;

                }

            }
        }


    }
}
