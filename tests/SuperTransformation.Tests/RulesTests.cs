/*
 * xUnit tests pin down the game's rules: grid codes to blocks, doors and collisions, the player's
 * gravity, walking and jumping, matrix composition, and the reach of a transformation. Grid tests
 * build a MegaGrid straight from two parallel string arrays, one for collision and one for
 * drawing. Player tests drive a harness-started game frame by frame. The expected pixel values are
 * traced from the tile layout, with each code pair filling one 32-pixel cell.
 */
using System;
using Host;
using SilverArcade.SilverSprite;
using SilverArcade.SilverSprite.Graphics;
using Xunit;

namespace SuperTransformation.Tests
{
    public class MegaGridTests
    {
        /// <summary>
        /// Every grid test goes through this helper, so the two row arrays are the only input that
        /// changes; the other constructor arguments stay fixed.
        /// </summary>
        private static MegaGrid Grid(string[] Collision, string[] Draw)
        {
            return new MegaGrid(Collision, Draw, 1, 1, 1, 1, false);
        }

        [Fact]
        public void CodesSetCollisionSidesDrawTypesDoorsAndStarts()
        {
            // Every two characters make one cell, so each eight-character row gives a grid four
            // cells wide.
            MegaGrid g = Grid(new[] { "B#B<@0P>", "W>A#@1B " }, new[] { "BHB#@0P>", "W>A#@1  " });

            Assert.Equal(Block.CollisionTypes.Solid, g.Grid[0, 0].CollisionType);
            Assert.Equal(new[] { true, true, true, true }, g.Grid[0, 0].SolidSides);
            Assert.Equal(Block.DrawTypes.TopV, g.Grid[0, 0].DrawType);
            // A cell can have just one solid side, unlike the fully solid cell checked above.
            Assert.Equal(new[] { false, false, true, false }, g.Grid[0, 1].SolidSides);
            Assert.Equal(Block.DrawTypes.Square, g.Grid[0, 1].DrawType);

            Block Exit = g.Grid[0, 2];
            Assert.Equal(Block.CollisionTypes.Door, Exit.CollisionType);
            Assert.Equal(1, Exit.DoorPointer);
            // The door in column 2 sits at x 64 + 6 = 70 and y 4, a 20 by 28 box inside its
            // 32-pixel cell; the door below it has a 28 by 20 box instead.
            Assert.Equal(new Rectangle(70, 4, 20, 28), Exit.Rect);
            Assert.Equal(Block.DrawTypes.DoorNormal, Exit.DrawType);
            Assert.Equal(new Rectangle(68, 32, 28, 20), g.Grid[1, 2].Rect);
            // The count of three covers the two numbered doors and the start door.
            Assert.Equal(3, g.ListOfDoors.Count);

            Assert.Same(g.Grid[0, 3], g.StartDoor);
            Assert.Equal(-1, g.StartDoor.DoorPointer);
            // The start door is in column 3, so the player starts at 96 + 6 = 102, the same offset
            // as a door box.
            Assert.Equal(new Vector2(102, 4), g.GetPlayerStartPosition());

            Assert.True(g.HasWorm);
            Assert.Equal(Block.CollisionTypes.Blank, g.Grid[1, 0].CollisionType);
            // The worm cell becomes Blank for collision, and the worm starts at (4, 52), which is
            // 20 pixels into row 1.
            Assert.Equal(new Vector2(4, 52), g.GetWormStartPosition());
            Assert.Equal(Block.CollisionTypes.Blank, g.Grid[1, 1].CollisionType);
            Assert.Equal(Block.DrawTypes.PlatSolo, g.Grid[1, 1].DrawType);
            Assert.Equal(Block.DrawTypes.Blank, g.Grid[1, 3].DrawType);
            // The bounds stay the same even though this grid is only two rows by four cells.
            Assert.Equal(new Rectangle(32, 32, 576, 416), g.MegaGridBounds);

            // Rebuilding row 1 replaces its cells, so a former worm cell and a former platform
            // cell take the new codes.
            g.CreateRowFromString(1, "B<@0");
            Assert.Equal(new[] { false, false, true, false }, g.Grid[1, 0].SolidSides);
            Assert.Equal(Block.CollisionTypes.Door, g.Grid[1, 1].CollisionType);
        }

        [Fact]
        public void LevelOnesStartRowHasItsRightWall()
        {
            MegaGridLoader Loader = new MegaGridLoader();
            Assert.Equal(15, Loader.ListOfMegaGrids.Count);
            // Row 10, column 19 of level 1 must stay solid.
            Assert.Equal(Block.CollisionTypes.Solid, Loader.GetMegaGrid(1).Grid[10, 19].CollisionType);
        }

        [Fact]
        public void OnlyAnExitDoorCoveredAlmostWholeIsEntered()
        {
            MegaGrid g = Grid(new[] { "@0P>" }, new[] { "@0P>" });
            Block Door;

            // The door box spans x 6 to 26, and a box moved 1 pixel right still covers 19 of its
            // 20 columns, so the door counts as entered.
            Assert.True(g.RectOverlapsADoor(new Rectangle(7, 4, 20, 28), out Door));
            Assert.Same(g.Grid[0, 0], Door);
            // A 4-pixel shift covers only 16 of 20 columns, which is not enough even though the
            // boxes still overlap.
            Assert.False(g.RectOverlapsADoor(new Rectangle(10, 4, 20, 28), out Door));
            Assert.False(g.RectOverlapsADoor(new Rectangle(38, 4, 20, 28), out Door));
            // When there is no overlap at all, the out parameter comes back null.
            Assert.Null(Door);
        }

        [Fact]
        public void CollisionsHappenOnlyWhereASolidSideIsCrossed()
        {
            MegaGrid g = Grid(new[] { "  B>    ", "B#B#B#B#" }, new[] { "        ", "        " });

            // Moving down by 1 pixel puts the bottom edge at y 33, inside the fully solid row 1.
            Assert.True(g.DetectCollision(new Rectangle(80, 4, 20, 28), new Rectangle(80, 5, 20, 28), Direction.Down, null));
            // The same diagonal move reported as Right gives no collision, so only the side in the
            // stated direction is tested.
            Assert.False(g.DetectCollision(new Rectangle(80, 4, 20, 28), new Rectangle(81, 5, 20, 28), Direction.Right, null));
            // Crossing from column 0 into the column-1 cell from its left gives no collision.
            Assert.False(g.DetectCollision(new Rectangle(10, 0, 20, 20), new Rectangle(13, 0, 20, 20), Direction.Right, null));
            // Moving left across x 64, the edge between columns 1 and 2, does collide with the
            // column-1 cell.
            Assert.True(g.DetectCollision(new Rectangle(66, 0, 20, 20), new Rectangle(64, 0, 20, 20), Direction.Left, null));
            // Boxes that only touch edges do not intersect, but a 1-pixel overlap does.
            Assert.False(g.Intersects(new Rectangle(0, 0, 10, 10), new Rectangle(10, 0, 10, 10)));
            Assert.True(g.Intersects(new Rectangle(9, 9, 10, 10), new Rectangle(0, 0, 10, 10)));

            Texture2D Square = Texture2D.FromFile("Square", System.IO.Path.Combine(AppContext.BaseDirectory, "Content", "Square.png"));
            // Two square sprites overlapping by a quarter of their area are expected to report
            // overlapping opaque pixels.
            Assert.False(g.HasNoTransparentOverlap(new Rectangle(0, 0, 32, 32), Square, new Rectangle(16, 16, 32, 32), Square));
        }
    }

    public class PlayerTests
    {
        [Fact]
        public void GravityPullsTheFigureDownUntilItLandsAndWalks()
        {
            PluginHost Host = Harness.Start();
            Player Figure = Host.Game().Player;
            // Lifting the figure to y 200 leaves it in the air on the next frame.
            Figure.Y = 200;
            Host.Frame();
            float Vy = Figure.Vy;
            Host.Frame();

            Assert.Equal(Player.State.JUMPING, Figure.PlayerState);
            // Each frame adds Gravity once to the vertical velocity.
            Assert.Equal(Vy + Figure.Gravity, Figure.Vy);
            Host.Frames(60);
            Assert.Equal(Player.State.WALKING, Figure.PlayerState);
            // After 60 more frames the figure has landed and is walking with Y at 324.
            Assert.Equal(324, (int)Figure.Y);
        }

        [Fact]
        public void WalkingIntoAWallTurnsTheFigureRound()
        {
            PluginHost Host = Harness.Start();
            Player Figure = Host.Game().Player;
            Host.Frames(80);

            // After 80 frames the figure has hit a wall and turned left, and a left-facing matrix
            // draws the sprite flipped horizontally.
            Assert.Equal(Direction.Left, Figure.GetFacingDirection(Figure.TransformationMatrix));
            Assert.InRange(Figure.X, 200, 236);
            Assert.Equal(SilverArcade.SilverSprite.Graphics.SpriteEffects.FlipHorizontally, Player.GetSpriteEffects(Figure.TransformationMatrix));
        }

        [Fact]
        public void TheFigureJumpsOnlyFromTheGround()
        {
            PluginHost Host = Harness.Start();
            Player Figure = Host.Game().Player;
            Host.Frames(10);
            GameTime Time = new GameTime(TimeSpan.Zero, PluginHost.FrameTime);

            // The figure jumps after 10 frames on the ground, and gravity is already applied in
            // the same update as the jump.
            Figure.Update(Time, true);
            Assert.Equal(Figure.JUMP_VELOCITY + Figure.Gravity, Figure.Vy);
            Assert.Equal(Player.State.JUMPING, Figure.PlayerState);
            // A second jump request in the air only adds gravity again and does not reset the
            // velocity.
            Figure.Update(Time, true);
            Assert.Equal(Figure.JUMP_VELOCITY + 2 * Figure.Gravity, Figure.Vy);
        }
    }

    public class Matrix2DTests
    {
        [Fact]
        public void RotationsTurnVectorsAndUndoEachOther()
        {
            // A 90-degree rotation turns vectors counter-clockwise: (2, 3) goes to (-3, 2).
            Vector2 v = Matrix2D.RotationMatrix(90) * new Vector2(2, 3);
            Assert.Equal(new Vector2(-3, 2), v);

            Matrix2D m = Matrix2D.Identity();
            m.RotateCCW();
            Assert.True(m != Matrix2D.Identity());
            m.RotateCW();
            Assert.True(m == Matrix2D.Identity());
            Assert.True(Matrix2D.RotationMatrix(45) == Matrix2D.Identity());
            Assert.True(Matrix2D.RotationMatrix(360) == Matrix2D.Identity());
        }

        [Fact]
        public void EachNewTransformIsAppliedAfterTheOnesBefore()
        {
            Matrix2D ReflectThenRotate = Matrix2D.Identity();
            ReflectThenRotate.HorizontalReflect();
            ReflectThenRotate.RotateCCW();
            Matrix2D RotateThenReflect = Matrix2D.Identity();
            RotateThenReflect.RotateCCW();
            RotateThenReflect.HorizontalReflect();

            // Reflecting and then rotating gives R·H = (0, -1, -1, 0), while the opposite order
            // gives H·R = (0, 1, 1, 0), so each new transform is multiplied on the left.
            Assert.True(ReflectThenRotate == new Matrix2D(0, -1, -1, 0));
            Assert.True(RotateThenReflect == new Matrix2D(0, 1, 1, 0));
            // Changing the copy leaves the original unchanged.
            Matrix2D Copy = ReflectThenRotate.Copy();
            Copy.VerticalReflect();
            Assert.True(ReflectThenRotate == new Matrix2D(0, -1, -1, 0));
        }
    }

    public class TransformationTests
    {
        [Fact]
        public void InfluenceReachesTheRadiusBeyondTheObjectsEdgesRoundedAtItsCorners()
        {
            Transformation t = new Transformation(Transformation.Type.HORIZONTAL_REFLECTION, 0, 0, 32, 32, 32);

            // A box 8 pixels past the right edge is inside the 32-pixel reach, but boxes 68 pixels
            // away to the right or below are not.
            Assert.True(t.IsWithinInfluence(40, 0, 20, 28));
            Assert.False(t.IsWithinInfluence(100, 0, 20, 28));
            Assert.False(t.IsWithinInfluence(0, 100, 20, 28));
            Assert.True(t.IsWithinInfluence(30, 30, 20, 20));
            // A box touching the object is inside, but one placed diagonally past the corner is
            // outside, even though boxes placed straight out at a similar gap are inside.
            Assert.False(t.IsWithinInfluence(40, 40, 20, 20));
        }
    }
}
