/*
 * Builds a level's tile grid from two parallel string arrays, one coding collision and one coding
 * art, with each tile two characters wide, and answers geometry questions against that grid. The
 * constructor creates a Block per cell and decodes its collision and then its art. It also records
 * the doors, the player's start door and the worm's start cell. The collision queries scan every
 * non-blank cell with the grid's own Intersects and compare a moving rectangle's old and new
 * positions against each block's solid faces. The door-entry, pixel-overlap and nudging helpers
 * build on the same rectangle tests.
 */
using System;
using SilverArcade.SilverSprite;
using SilverArcade.SilverSprite.Graphics;
using System.Collections.Generic;
namespace SuperTransformation
{
    public class MegaGrid
    {

        /// <summary>
        /// This is set when a collision code starts with 'W'. That cell stays blank for collision,
        /// because 'W' codes change only its matrix.
        /// </summary>
        public bool HasWorm = false;
        public bool WormResetable = false;
        /// <summary>
        /// These four values come from the constructor's arguments, so the defaults of 3 are
        /// replaced at once.
        /// </summary>
        public int PlayerHorizontalCount = 3;
        public int PlayerVerticalCount = 3;
        public int PlayerClockwiseCount = 3;
        public int PlayerCounterClockwiseCount = 3;
        /// <summary>
        /// These are copies of Game2D size constants taken in the constructor; the start-position
        /// helpers use them to place sprites inside a cell.
        /// </summary>
        public int DOOR_WIDTH, DOOR_HEIGHT, PLAYER_WIDTH, PLAYER_HEIGHT, WORM_WIDTH, WORM_HEIGHT;
        /// <summary>
        /// Both are set to Game2D.BLOCK_SIZE, so cells are square and match the size passed to
        /// every Block.
        /// </summary>
        public int BLOCK_HEIGHT = 0;
        public int BLOCK_WIDTH = 0;
        public static Texture2D HelpTextureLevel;
        public Block StartDoor;
        public Block[,] Grid;
        /// <summary>
        /// This is the screen rectangle shrunk by one block on every side: an 800 by 600 screen at
        /// the origin with 32-pixel blocks becomes X 32, Y 32, width 736, height 536.
        /// </summary>
        public Rectangle MegaGridBounds;
        /// <summary>
        /// Holds every cell that decoded as a door, in row-major order and including the start
        /// door; RectOverlapsADoor walks it in that order.
        /// </summary>
        public List<Block> ListOfDoors;
        public int rows, columns, PlayerStartRow, PlayerStartColumn, WormStartRow, WormStartColumn;
        /// <summary>
        /// Needs at least one collision row. The column count is half the first row's length,
        /// rounded down, so a 6-character first row gives 3 columns. Each row of both arrays needs
        /// at least 2 * columns characters, and DrawBlocksByRow needs at least as many rows, or
        /// Substring or the indexing throws; extra characters are ignored.
        /// </summary>
        public MegaGrid(string[] CollisionBlocksByRow, string[] DrawBlocksByRow, int PlayerHorizontalCount, int PlayerVerticalCount, int PlayerClockwiseCount, int PlayerCounterClockwiseCount, bool WormResetable)
        {
            this.WormResetable = WormResetable;

            this.rows = CollisionBlocksByRow.Length;
            this.columns = CollisionBlocksByRow[0].Length / 2;
            this.Grid = new Block[rows, columns];

            this.PlayerHorizontalCount = PlayerHorizontalCount;
            this.PlayerVerticalCount = PlayerVerticalCount;
            this.PlayerClockwiseCount = PlayerClockwiseCount;
            this.PlayerCounterClockwiseCount = PlayerCounterClockwiseCount;

            this.ListOfDoors = new List<Block>();

            // Constants
            this.BLOCK_WIDTH = Game2D.BLOCK_SIZE;
            this.BLOCK_HEIGHT = Game2D.BLOCK_SIZE;

            this.DOOR_WIDTH = Game2D.DOOR_WIDTH;
            this.DOOR_HEIGHT = Game2D.DOOR_HEIGHT;
            this.PLAYER_WIDTH = Game2D.PLAYER_WIDTH;
            this.PLAYER_HEIGHT = Game2D.PLAYER_HEIGHT;
            this.WORM_WIDTH = Game2D.WORM_WIDTH;
            this.WORM_HEIGHT = Game2D.WORM_HEIGHT;

            this.MegaGridBounds = Game2D.ScreenRectangle;
            // Offsetting by one block and then subtracting two blocks from each size leaves a
            // one-block margin on all four sides.
            this.MegaGridBounds.Offset(BLOCK_WIDTH, BLOCK_HEIGHT);
            this.MegaGridBounds.Width -= 2 * BLOCK_WIDTH;
            this.MegaGridBounds.Height -= 2 * BLOCK_HEIGHT;

            // Do the blocks
            int i = 0;
            // The counter i tracks the row index alongside the foreach, because both arrays are
            // read by index.
            foreach (string RowDescription in CollisionBlocksByRow)
            {
                for (int j = 0; j < this.columns; j++)
                {
                    // Tile j takes characters 2j and 2j+1, so tile 2 is characters 4 and 5.
                    string B = CollisionBlocksByRow[i].Substring(2 * j, 2);
                    string T = DrawBlocksByRow[i].Substring(2 * j, 2);
                    this.Grid[i, j] = new Block(i, j, Game2D.BLOCK_SIZE);
                    // Collision is decoded first because that pass sets DrawType to Square for
                    // solid codes and to a door style for '@' codes. A recognised draw code then
                    // overrides it, so collision 'B#' with draw 'BH' ends as TopV.
                    SetBlockCollisionTypeFromString(B, this.Grid[i, j]);
                    SetBlockDrawTypeFromString(T, this.Grid[i, j]);
                    if (this.Grid[i, j].CollisionType == Block.CollisionTypes.Door)
                    {
                        this.ListOfDoors.Add(Grid[i, j]);
                        // A 'P' code marks the player's start door and gets DoorPointer -1, while
                        // '@' doors get 1. If several 'P' codes appear, the last in row-major
                        // order becomes StartDoor and the start position.
                        if (B[0] == 'P')
                        {
                            this.Grid[i, j].DoorPointer = -1;
                            this.PlayerStartColumn = j;
                            this.PlayerStartRow = i;
                            this.StartDoor = this.Grid[i, j];

                        }
                        else if (B[0] == '@') this.Grid[i, j].DoorPointer = 1;

                    }
                    else if (B[0] == 'W')
                    {
                        this.HasWorm = true;
                        this.WormStartColumn = j;
                        this.WormStartRow = i;
                    }

                }
                i++;
            }

        }

        /// <summary>
        /// Reads the row two characters a tile, as the constructor does; a row must not hold more
        /// tiles than the grid has columns.
        /// </summary>
        public void CreateRowFromString(int row, string RowDescription)
        {
            // The counter j counts tiles while k steps two characters at a time, and the k + 1
            // bound skips an odd trailing character. Only collision data is rewritten; draw types,
            // ListOfDoors, StartDoor and the worm fields keep their earlier values.
            int j = 0;
            for (int k = 0; k + 1 < RowDescription.Length; k += 2)
            {
                this.SetBlockCollisionTypeFromString(RowDescription.Substring(k, 2), this.Grid[row, j]);
                j++;
            }
        }
        /// <summary>
        /// Decodes art only for 'B' and 'A' tiles: the second character picks a V or U piece for
        /// 'B' and a platform piece for 'A'. Any other character leaves DrawType as it was, keeping
        /// the Square or door style from the collision pass. T needs one character, or two when it
        /// starts with 'B' or 'A'.
        /// </summary>
        public void SetBlockDrawTypeFromString(string T, Block b)
        {
            //Basic terrain setup
            switch (T[0])
            {
                case ('B'):
                    switch (T[1])
                    {
                        case ('H'):
                            b.DrawType = Block.DrawTypes.TopV;
                            break;

                        case ('N'):
                            b.DrawType = Block.DrawTypes.MiddleV;
                            break;

                        case ('U'):
                            b.DrawType = Block.DrawTypes.BottomV;
                            break;

                        case ('E'):
                            b.DrawType = Block.DrawTypes.LeftU;
                            break;

                        case ('Z'):
                            b.DrawType = Block.DrawTypes.MiddleU;
                            break;

                        case ('3'):
                            b.DrawType = Block.DrawTypes.RightU;
                            break;
                    }
                    break;
                //Platform block
                case ('A'):
                    switch (T[1])
                    {
                        case ('E'):
                            b.DrawType = Block.DrawTypes.PlatLeft;
                            break;

                        case ('Z'):
                            b.DrawType = Block.DrawTypes.PlatMiddle;
                            break;

                        case ('3'):
                            b.DrawType = Block.DrawTypes.PlatRight;
                            break;

                        case ('#'):
                            b.DrawType = Block.DrawTypes.PlatSolo;
                            break;
                    }
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Sets the collision type, the draw type, and the solid sides for the given block
        /// </summary>
        /// <param name="T">Describes the type of the block</param>
        /// <param name="b">The block to be set</param>
        public void SetBlockCollisionTypeFromString(string T, Block b)
        {
            // New arrays are made on every call, so any code other than 'B' ends with no solid
            // faces, even on a block that had some.
            bool[] SolidSides = new bool[4];
            bool[] SpikeSides = new bool[4];
            // DetectCollision and GetBlocksInCollision read SolidSides in this 0 to 3 order.
            // DetectCollision indexes with (int)Direction, so Direction's values must follow the
            // same order.
            int UP = 0;
            int DOWN = 1;
            int RIGHT = 3;
            int LEFT = 2;

            switch (T[0])
            {
                case ('B'):
                    // The second character names the set of solid faces: 'L' makes down and left
                    // solid, and '#' makes all four solid. A space or an unlisted character leaves
                    // all four open.
                    switch (T[1])
                    {
                        case (' '):
                            SolidSides[UP] = false;
                            SolidSides[DOWN] = false;
                            SolidSides[RIGHT] = false;
                            SolidSides[LEFT] = false;
                            break;
                        case ('<'):
                            SolidSides[UP] = false;
                            SolidSides[DOWN] = false;
                            SolidSides[RIGHT] = false;
                            SolidSides[LEFT] = true;
                            break;
                        case ('>'):
                            SolidSides[UP] = false;
                            SolidSides[DOWN] = false;
                            SolidSides[RIGHT] = true;
                            SolidSides[LEFT] = false;
                            break;
                        case ('L'):
                            SolidSides[UP] = false;
                            SolidSides[DOWN] = true;
                            SolidSides[RIGHT] = false;
                            SolidSides[LEFT] = true;
                            break;
                        case ('J'):
                            SolidSides[UP] = false;
                            SolidSides[DOWN] = true;
                            SolidSides[RIGHT] = true;
                            SolidSides[LEFT] = false;
                            break;
                        case ('F'):
                            SolidSides[UP] = true;
                            SolidSides[DOWN] = false;
                            SolidSides[RIGHT] = false;
                            SolidSides[LEFT] = true;
                            break;
                        case ('7'):
                            SolidSides[UP] = true;
                            SolidSides[DOWN] = false;
                            SolidSides[RIGHT] = true;
                            SolidSides[LEFT] = false;
                            break;
                        case ('N'):
                            SolidSides[UP] = false;
                            SolidSides[DOWN] = false;
                            SolidSides[RIGHT] = true;
                            SolidSides[LEFT] = true;
                            break;
                        case ('E'):
                            SolidSides[UP] = true;
                            SolidSides[DOWN] = true;
                            SolidSides[RIGHT] = false;
                            SolidSides[LEFT] = true;
                            break;
                        case ('3'):
                            SolidSides[UP] = true;
                            SolidSides[DOWN] = true;
                            SolidSides[RIGHT] = true;
                            SolidSides[LEFT] = false;
                            break;
                        case ('H'):
                            SolidSides[UP] = true;
                            SolidSides[DOWN] = false;
                            SolidSides[RIGHT] = true;
                            SolidSides[LEFT] = true;
                            break;
                        case ('#'):
                            SolidSides[UP] = true;
                            SolidSides[DOWN] = true;
                            SolidSides[RIGHT] = true;
                            SolidSides[LEFT] = true;
                            break;
                        // n codes
                        case ('^'):
                            SolidSides[UP] = true;
                            SolidSides[DOWN] = false;
                            SolidSides[RIGHT] = false;
                            SolidSides[LEFT] = false;
                            break;
                        case ('V'):
                            SolidSides[UP] = false;
                            SolidSides[DOWN] = true;
                            SolidSides[RIGHT] = false;
                            SolidSides[LEFT] = false;
                            break;
                        case ('Z'):
                            SolidSides[UP] = true;
                            SolidSides[DOWN] = true;
                            SolidSides[RIGHT] = false;
                            SolidSides[LEFT] = false;
                            break;
                        case ('U'):
                            SolidSides[UP] = false;
                            SolidSides[DOWN] = true;
                            SolidSides[RIGHT] = true;
                            SolidSides[LEFT] = true;
                            break;
                    }
                    // CollisionType and DrawType are set only when some face is solid. An all-open
                    // code keeps the block's earlier values, which are Blank for a new block.
                    if (SolidSides[UP] || SolidSides[DOWN] || SolidSides[LEFT] || SolidSides[RIGHT]) { b.CollisionType = Block.CollisionTypes.Solid; b.DrawType = Block.DrawTypes.Square; }
                    break;

                case ('@'):
                    b.CollisionType = Block.CollisionTypes.Door;
                    // The matrix is reset before the second character adds its rotation or
                    // reflection, so a reused block keeps no older transform. An unlisted second
                    // character gives an identity door with DrawType unchanged.
                    b.TransformationMatrix = Matrix2D.Identity();

                    switch (T[1])
                    {
                        case ('0'):
                            b.TransformationMatrix = Matrix2D.Identity();
                            b.DrawType = Block.DrawTypes.DoorNormal;
                            break;
                        case ('1'):
                            b.TransformationMatrix.RotateCCW();
                            b.DrawType = Block.DrawTypes.DoorRotate90;
                            break;
                        case ('2'):
                            b.TransformationMatrix.RotateCCW();
                            b.TransformationMatrix.RotateCCW();
                            b.DrawType = Block.DrawTypes.DoorRotate180;
                            break;
                        case ('3'):
                            b.TransformationMatrix.RotateCCW();
                            b.TransformationMatrix.RotateCCW();
                            b.TransformationMatrix.RotateCCW();
                            b.DrawType = Block.DrawTypes.DoorRotate270;
                            break;
                        case ('H'):
                            b.TransformationMatrix.HorizontalReflect();
                            b.DrawType = Block.DrawTypes.DoorReflectH;
                            break;
                        case ('V'):
                            b.TransformationMatrix.VerticalReflect();
                            b.DrawType = Block.DrawTypes.DoorReflectV;
                            break;
                        // 'M' rotates counter-clockwise and then reflects vertically, while 'W'
                        // reflects and then rotates clockwise. The step order matters because a
                        // rotation and a reflection generally do not commute.
                        case ('M'):
                            //reflect to the left
                            b.TransformationMatrix.RotateCCW();
                            b.TransformationMatrix.VerticalReflect();
                            b.DrawType = Block.DrawTypes.DoorReflectVAfterRotate90;
                            break;
                        case ('W'):
                            //reflect to the right
                            b.TransformationMatrix.VerticalReflect();
                            b.TransformationMatrix.RotateCW();
                            b.DrawType = Block.DrawTypes.DoorRotate270AfterReflectV;
                            break;



                    }
                    break;
                case ('P'):
                    // Unlike '@', the matrix is not reset, so the transform applies to whatever
                    // the block holds, which is identity for a fresh block. DrawType is not set
                    // here, so it keeps its value from the draw pass or stays Blank.
                    b.CollisionType = Block.CollisionTypes.Door;

                    switch (T[1])
                    {
                        case ('<'):
                            //the door is facing left
                            b.TransformationMatrix.HorizontalReflect();

                            break;
                        case ('>'):
                            b.TransformationMatrix = Matrix2D.Identity();

                            break;
                        case ('^'):
                            b.TransformationMatrix.RotateCCW();

                            break;
                        case ('V'):
                            b.TransformationMatrix.RotateCW();
                            break;
                        case ('2'):
                            b.TransformationMatrix.RotateCW();
                            b.TransformationMatrix.RotateCW();
                            break;

                    }
                    break;
                // Only the matrix changes here, so the worm's cell keeps its earlier
                // CollisionType, Blank for a new block, and CollidesWithGrid ignores it.
                case ('W'):
                    switch (T[1])
                    {
                        case ('<'):
                            b.TransformationMatrix.HorizontalReflect();
                            break;
                        case ('>'):
                            b.TransformationMatrix = Matrix2D.Identity();
                            break;
                        case ('^'):
                            b.TransformationMatrix.RotateCCW();
                            break;
                        case ('V'):
                            b.TransformationMatrix.RotateCW();
                            break;
                        case ('='):
                            break;
                    }
                    break;
                // 'A' tiles are platforms only in art; for collision, they and all unknown codes
                // are blank.
                case ('A'):
                default:
                    b.CollisionType = Block.CollisionTypes.Blank;
                    break;
            }
            // UpdateRect runs after the type and matrix are final, because it resizes only doors
            // and reads the matrix to place them.
            b.UpdateRect();
            b.SolidSides = SolidSides;
        }

        /// <summary>
        /// Returns four lists indexed UP 0, DOWN 1, LEFT 2, RIGHT 3 by direction of motion. Each
        /// list holds blocks the rectangle newly crossed into through a solid face, and a diagonal
        /// move can list one block twice.
        /// </summary>
        public List<Block>[] GetBlocksInCollision(Rectangle OldRect, Rectangle NewRect, Texture2D Texture)
        {
            bool[] Coming = new bool[4];
            int UP = 0, DOWN = 1, LEFT = 2, RIGHT = 3;
            // Each axis is judged only by the sign of the change in X or Y, so a rectangle that
            // only grows counts as not moving.
            Coming[DOWN] = OldRect.Y < NewRect.Y;
            Coming[UP] = OldRect.Y > NewRect.Y;
            Coming[LEFT] = OldRect.X > NewRect.X;
            Coming[RIGHT] = OldRect.X < NewRect.X;

            List<Block>[] CollidingBlocks = new List<Block>[4];
            for (int index = 0; index < CollidingBlocks.Length; index++)
            {
                CollidingBlocks[index] = new List<Block>();
            }
            for (int i = 0; i < this.rows; i++)
            {
                for (int j = 0; j < this.columns; j++)
                {
                    Block B = this.Grid[i, j];
                    //when block is not free, mean it has more to it than just air
                    if (B.CollisionType != Block.CollisionTypes.Blank)
                    {
                        //1. does it intersect with this new rectangle?
                        //2. from which direction?
                        //3. if it is coming in from that direction, is that a solid side now?
                        //4. if it is, then take note of it, so we can correct this later
                        if (this.Intersects(NewRect, B.Rect))
                        {
                            // For a move right with an old Right of 90 and a new Right of 100, a
                            // block whose Left is 96 and whose left face is solid is listed.
                            // Intersects is strict, so a new Right equal to the block's Left never
                            // gets here, and the >= acts as >.
                            if (Coming[RIGHT])
                            {
                                //checking for false collision
                                if (OldRect.Right < B.Rect.Left && NewRect.Right >= B.Rect.Left && B.SolidSides[LEFT])
                                    CollidingBlocks[RIGHT].Add(B);
                            }
                            if (Coming[LEFT])
                            {
                                if (OldRect.Left > B.Rect.Right && NewRect.Left <= B.Rect.Right && B.SolidSides[RIGHT])
                                    CollidingBlocks[LEFT].Add(B);
                            }
                            if (Coming[UP])
                            {
                                if (OldRect.Top > B.Rect.Bottom && NewRect.Top <= B.Rect.Bottom && B.SolidSides[DOWN])
                                    CollidingBlocks[UP].Add(B);
                            }
                            if (Coming[DOWN])
                            {
                                if (OldRect.Bottom < B.Rect.Top && NewRect.Bottom >= B.Rect.Top && B.SolidSides[UP])
                                    CollidingBlocks[DOWN].Add(B);
                            }
                        }
                    }

                }
            }



            return CollidingBlocks;
        }
        /// <summary>
        /// Returns true only when the move heads toward QuerySide and a non-blank block with a
        /// solid face toward the mover overlaps NewRect after being entered across that face alone.
        /// Solved is filled for all four sides, but only QuerySide is returned.
        /// </summary>
        public bool DetectCollision(Rectangle OldRect, Rectangle NewRect, Direction QuerySide, Texture2D Texture)
        {
            bool[] Coming = new bool[4];
            bool[] Solved = new bool[4];
            int UP = 0, DOWN = 1, LEFT = 2, RIGHT = 3;
            Coming[DOWN] = OldRect.Y < NewRect.Y;
            Coming[UP] = OldRect.Y > NewRect.Y;
            Coming[LEFT] = OldRect.X > NewRect.X;
            Coming[RIGHT] = OldRect.X < NewRect.X;
            // If the move has no component toward QuerySide, the scan is skipped and the answer is
            // false.
            if (Coming[(int)QuerySide])
            {


                for (int i = 0; i < this.rows; i++)
                {
                    for (int j = 0; j < this.columns; j++)
                    {
                        // OppositeSide gives the block face that a mover heading toward QuerySide
                        // meets: heading Right meets the block's left face.
                        Block B = this.Grid[i, j];
                        //when block is not free and its side facing the movement is solid
                        if (B.CollisionType != Block.CollisionTypes.Blank && B.SolidSides[(int)OppositeSide(QuerySide)])
                        {
                            //1.does it intersect with this new rectangle?
                            //2.from which direction?
                            //3.if it is coming in from that direction, is that a solid side now?
                            //4.if it is, then take note of it, so we can correct this later
                            if (this.Intersects(B.Rect, NewRect))
                            {
                                // Unlike GetBlocksInCollision, these tests accept an old edge that
                                // was exactly touching and need the new edge strictly past it.
                                bool RECTCOMINGRIGHT = OldRect.Right <= B.Rect.Left && NewRect.Right > B.Rect.Left;
                                bool RECTCOMINGLEFT = OldRect.Left >= B.Rect.Right && NewRect.Left < B.Rect.Right;
                                bool RECTCOMINGUP = OldRect.Top >= B.Rect.Bottom && NewRect.Top < B.Rect.Bottom;
                                bool RECTCOMINGDOWN = OldRect.Bottom <= B.Rect.Top && NewRect.Bottom > B.Rect.Top;
                                //we need to know not only that the blocks on top has side collision , but also if the Rectangle is coming from the side, we should not allow it to 
                                Solved[LEFT] |= (RECTCOMINGLEFT && !RECTCOMINGDOWN) ? !RECTCOMINGUP : false;
                                // A side counts only when its face alone was crossed: moving
                                // down-right into a block's corner sets both RECTCOMINGRIGHT and
                                // RECTCOMINGDOWN, so neither Right nor Down is recorded. The |=
                                // keeps a side once any block sets it.
                                Solved[RIGHT] |= (RECTCOMINGRIGHT && !RECTCOMINGDOWN) ? !RECTCOMINGUP : false;
                                Solved[UP] |= (RECTCOMINGUP && !RECTCOMINGLEFT) ? !RECTCOMINGRIGHT : false;
                                Solved[DOWN] |= (RECTCOMINGDOWN && !RECTCOMINGLEFT) ? !RECTCOMINGRIGHT : false;
                            }
                        }
                    }
                }
            }
            return Solved[(int)QuerySide];
        }
        /// <summary>
        /// Checks whether the rectangle overlaps a door other than the start door
        /// </summary>
        /// <param name="Rect">The rectangle that if it overlaps enough of the door will be counted as entering the door</param>
        /// <param name="Door">The door if an overlap is detected</param>
        /// <returns>true if overlap detected, false otherwise</returns>
        public bool RectOverlapsADoor(Rectangle Rect, out Block Door)
        {
            // Returns the first qualifying door in list order. The threshold is 85% of the smaller
            // of the two areas, so a 20 by 30 rectangle (600) against a 40 by 60 door (2400) needs
            // an overlap above 510.
            foreach (Block Door2 in this.ListOfDoors)
            {

                Rectangle Overlap = this.GetOverlapOfTwoRectangles(Rect, Door2.Rect);
                double PlayerDoorThresholdToEnter = 0.85;
                // The type is rechecked because CreateRowFromString can change a listed block
                // after the list was built. The start door is skipped so that a rectangle placed
                // in its cell by GetPlayerStartPosition does not count as entering.
                if (Door2.CollisionType == Block.CollisionTypes.Door && Door2 != this.StartDoor)
                {
                    //if the player is going to enter the door
                    if (Overlap.Width * Overlap.Height >
                        PlayerDoorThresholdToEnter * Math.Min(Rect.Width * Rect.Height, Door2.Rect.Width * Door2.Rect.Height))
                    {
                        Door = Door2;
                        return true;
                    }
                }
            }
            Door = null;
            return false;
        }
        /// <summary>
        /// Returns true when some point in the two rectangles' overlap has nonzero alpha in both
        /// textures, which makes it a per-pixel hit test. It maps the overlap into each texture's
        /// own coordinates, so it assumes each texture is drawn unscaled with its top-left at its
        /// rectangle.
        /// </summary>
        public bool HasNoTransparentOverlap(Rectangle RectA, Texture2D TextureA, Rectangle RectB, Texture2D TextureB)
        {
            Rectangle overlap = GetOverlapOfTwoRectangles(RectA, RectB);
            int size = overlap.Width * overlap.Height;
            Color[] ArrayA, ArrayB;
            ArrayA = new Color[size];
            ArrayB = new Color[size];
            // A at (100, 50) and B at (110, 60), overlapping at (110, 60), are read from (10, 10)
            // in A and (0, 0) in B.
            Rectangle OffsettedA = overlap; OffsettedA.Offset(-RectA.X, -RectA.Y);
            Rectangle OffsettedB = overlap; OffsettedB.Offset(-RectB.X, -RectB.Y);
            TextureA.GetData(0, OffsettedA, ArrayA, 0, size);
            TextureB.GetData(0, OffsettedB, ArrayB, 0, size);
            // Both arrays cover the same overlap row by row, so an equal index is the same screen
            // pixel in each.
            for (int index = 0; index < size; index++)
            {
                if (ArrayA[index].A > 0 && ArrayB[index].A > 0) return true;
            }
            return false;
        }
        /// <summary>
        /// Width and Height first hold the right and bottom edges and become sizes in the return,
        /// so A (0, 0, 10, 10) and B (5, 5, 10, 10) give (5, 5, 5, 5). Disjoint or edge-touching
        /// rectangles give an empty rectangle at the origin.
        /// </summary>
        public Rectangle GetOverlapOfTwoRectangles(Rectangle A, Rectangle B)
        {
            int X = 0, Y = 0;
            int Width = 0, Height = 0;
            if (this.Intersects(A, B))
            {
                X = Math.Max(A.Left, B.Left);
                Y = Math.Max(A.Top, B.Top);
                Height = Math.Min(A.Bottom, B.Bottom);
                Width = Math.Min(A.Right, B.Right);

            }
            return new Rectangle(X, Y, Width - X, Height - Y);
        }
        /// <summary>
        /// Any non-blank block counts whatever its solid faces, so doors and one-sided blocks
        /// collide here too. The method returns on the first hit in row-major order.
        /// </summary>
        public bool CollidesWithGrid(Rectangle QueryRectangle)
        {
            for (int i = 0; i < this.rows; i++)
            {
                for (int j = 0; j < this.columns; j++)
                {
                    Block B = this.Grid[i, j];
                    if (B.CollisionType != Block.CollisionTypes.Blank)
                    {
                        if (this.Intersects(B.Rect, QueryRectangle))
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Tries rectangles on the line from Target back toward Source in tenths and returns the
        /// first that is clear; if none is clear it returns Source without checking it. At Size
        /// 0.3, with Source X 100 and Target X 200, X is 0.7 * 200 + 0.3 * 100 = 170, and the int
        /// casts drop fractions.
        /// </summary>
        public Rectangle GetNearestRectangleOnPath(Rectangle Source, Rectangle Target)
        {
            if (!CollidesWithGrid(Target)) return Target;
            Rectangle Answer = new Rectangle();
            float Size = 0.0f;
            float Step = 0.1f;
            while (Size < 1.0f)
            {
                Answer = new Rectangle();
                Answer.X = (int)(((1.0f - Size) * Target.X) + (Size * Source.X));
                Answer.Y = (int)(((1.0f - Size) * Target.Y) + (Size * Source.Y));
                Answer.Width = (int)(((1.0f - Size) * Target.Width) + (Size * Source.Width));
                Answer.Height = (int)(((1.0f - Size) * Target.Height) + (Size * Source.Height));
                //Check this answer for collision
                if (!CollidesWithGrid(Answer)) return Answer;

                //Check next size
                Size += Step;

            }
            return Source;
        }
        /// <summary>
        /// Tries every offset from -25 to 24 on both axes, which is 2500 CollidesWithGrid calls.
        /// BestDistance starts at 50 and is compared with the squared distance, so only offsets
        /// below 50 can win: (5, 4) gives 41 and qualifies, (7, 1) gives 50 and does not. The
        /// strict &lt; keeps the first equal distance in scan order, and with no winner the method
        /// returns false with Best equal to In.
        /// </summary>
        public Boolean GetNearestNonCollidingRectangle(Rectangle In, out Rectangle Best)
        {
            Best = In;
            int thresholdOffset = 25;
            Rectangle Answer;
            int BestDistance = 2 * thresholdOffset;
            int NewDistance;
            Boolean foundAnswer = false;
            for (int xIndent = -thresholdOffset; xIndent < thresholdOffset; xIndent++)
            {
                for (int yIndent = -thresholdOffset; yIndent < thresholdOffset; yIndent++)
                {
                    Answer = In;
                    Answer.Offset(xIndent, yIndent);
                    if (!CollidesWithGrid(Answer))
                    {
                        NewDistance = (xIndent * xIndent) + (yIndent * yIndent);
                        if (NewDistance < BestDistance)
                        {
                            BestDistance = NewDistance;
                            Best = Answer;
                            foundAnswer = true;
                        }
                    }
                }
            }

            return foundAnswer;

        }
        /// <summary>
        /// Any value other than the four directions maps to Direction.None.
        /// </summary>
        public Direction OppositeSide(Direction Side)
        {
            switch (Side)
            {
                case (Direction.Down):
                    return Direction.Up;
                case (Direction.Up):
                    return Direction.Down;
                case (Direction.Left):
                    return Direction.Right;
                case (Direction.Right):
                    return Direction.Left;
                default:
                    break;
            }
            return Direction.None;
        }
        /// <summary>
        /// Centres the worm horizontally in its cell and rests it on the cell's bottom. With
        /// 32-pixel cells, a 20 by 10 worm at column 2, row 3 starts at (70, 118), and the halving
        /// is integer division.
        /// </summary>
        public Vector2 GetWormStartPosition()
        {
            return new Vector2(Game2D.BLOCK_SIZE * this.WormStartColumn + ((BLOCK_WIDTH - WORM_WIDTH) / 2), Game2D.BLOCK_SIZE * this.WormStartRow + (BLOCK_HEIGHT - WORM_HEIGHT));
        }
        /// <summary>
        /// Places the player the same way, in the cell of the 'P' door.
        /// </summary>
        public Vector2 GetPlayerStartPosition()
        {
            return new Vector2((Game2D.BLOCK_SIZE * this.PlayerStartColumn) + ((BLOCK_WIDTH - PLAYER_WIDTH) / 2), (Game2D.BLOCK_SIZE * this.PlayerStartRow) + (BLOCK_HEIGHT - PLAYER_HEIGHT));
        }
        /// <summary>
        /// Needs a 'P' code in the level, because StartDoor is otherwise null.
        /// </summary>
        public Matrix2D GetPlayerMatrix()
        {
            return this.StartDoor.TransformationMatrix;
        }
        /// <summary>
        /// Tests overlap with exclusive right and bottom edges, so rectangles that only share an
        /// edge do not intersect: (0, 0, 10, 10) and (10, 0, 10, 10) give false. Block rectangles
        /// are Size + 1 wide, so neighbouring blocks do overlap by one pixel here.
        /// </summary>
        public bool Intersects(Rectangle A, Rectangle B)
        {
            //Always ensure A is the outer rectangle on the left
            if (B.Left < A.Left)
            {
                // After the swap, A's Left is at most B's Left.
                Rectangle TempRectangle = B;
                B = A;
                A = TempRectangle;
            }

            int LeftA = A.Left; int RightA = A.Right; int TopA = A.Top; int BottomA = A.Bottom;
            int LeftB = B.Left; int RightB = B.Right; int TopB = B.Top; int BottomB = B.Bottom;

            if (LeftA <= LeftB)
            {
                if (TopA <= TopB)
                {
                    // With A left of and above B, they meet when B's top is above A's bottom and
                    // B's left is before A's right.
                    if (TopB < BottomA && LeftB < RightA)
                        return true;
                }
                else if (TopA > TopB)
                {
                    if (TopA < BottomB && LeftB < RightA)
                        return true;
                }
            }
            else
            {

                if (TopA <= TopB)
                {
                    if (TopB < BottomA && LeftA < RightB)
                        return true;
                }
                else if (TopA > TopB)
                {
                    if (TopA < BottomB && LeftA < RightB)
                        return true;
                }
            }
            return false;
        }
        private void swap(ref int A, ref int B)
        {
            int temp = A;
            A = B;
            B = temp;
        }

    }
}
