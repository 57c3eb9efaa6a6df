/*
 * Drives Game2D frame by frame through PluginHost with the Harness extensions and checks the walk,
 * tiles met in the figure's path, level changes, respawns of the figure and the worm, the worm's
 * drops and the draw list. Each test opens with Harness.Start, which builds a new App, runs one
 * frame and clears the sound log. The tile stacks and in-play lists are static on Game2D, so the
 * tests read them there and run one at a time.
 */
using System.Linq;
using Host;
using SilverArcade.SilverSprite;
using SilverArcade.SilverSprite.Audio;
using Xunit;

namespace SuperTransformation.Tests
{
    public class GameLoopTests
    {
        /// <summary>
        /// Reads the direction from the player's own matrix, the way the game itself would.
        /// </summary>
        private static Direction Facing(Player p)
        {
            return p.GetFacingDirection(p.TransformationMatrix);
        }

        /// <summary>
        /// Ticks until the condition holds, at most Limit frames, and tells whether it came.
        /// </summary>
        private static bool TickUntil(PluginHost Host, System.Func<bool> Condition, int Limit = 600)
        {
            // The condition is checked before each frame, so no frame runs when it already holds.
            // The last check after the loop counts a condition that first holds on the final
            // allowed frame.
            for (int i = 0; i < Limit && !Condition(); i++)
                Host.Frame();
            return Condition();
        }

        [Fact]
        public void LevelZeroStartsWithTheFigureWalkingOffItsDoorAndTheLevelsTiles()
        {
            PluginHost Host = Harness.Start();
            Game2D Game = Host.Game();

            Assert.Equal(0, Game.CurrentLevel);
            Assert.Equal(324, Game.Player.CurrentRectangle.Y);
            // A range rather than an exact value, because Start has already run one frame.
            Assert.InRange(Game.Player.X, 134, 142);
            Assert.Equal(Direction.Right, Facing(Game.Player));
            Host.Frames(10);
            float X = Game.Player.X;
            Host.Frames(20);
            // Twenty frames add exactly 30 to X, i.e. 1.5 per frame, compared to 3 decimals.
            Assert.Equal(X + 30, Game.Player.X, 3);
            Assert.Equal(Player.State.WALKING, Game.Player.PlayerState);
            // Level 0 gives the figure two horizontal reflection tiles and no tile of any other
            // kind.
            Assert.Equal(2, Game2D.HorizontalTransformationsStack.Count);
            Assert.Empty(Game2D.VerticalTransformationsStack);
            Assert.Empty(Game2D.ClockwiseTransformationsStack);
            Assert.Empty(Game2D.CounterClockwiseTransformationsStack);
        }

        [Fact]
        public void ATileInTheFiguresPathFlipsItWithTheAnimationAndGoesBackOnItsStack()
        {
            PluginHost Host = Harness.Start();
            Game2D Game = Host.Game();
            Transformation Tile = Game2D.HorizontalTransformationsStack.Last();
            Game2D.HorizontalTransformationsStack.Remove(Tile);
            // Over the wall between the start door and the exit.
            Tile.X = 256;
            Tile.Y = 322;
            Game2D.HorizontalTransformationsInPlay.Add(Tile);

            // After the flip the figure sits past X 288 and faces left, so the reflection mirrored
            // both its place and its heading.
            Assert.True(TickUntil(Host, () => Game.Player.PlayerState == Player.State.ANIMATED));
            Assert.True(Game.Player.X > 288, "the figure is mirrored to the far side of the wall");
            Assert.Equal(Direction.Left, Facing(Game.Player));
            Assert.Contains("play Animation", SoundEffect.Log);
            // One more frame is needed before the animation's text shows up in the drawn list.
            Host.Frame();
            Assert.Contains("ReflectionText", Host.Drawn());

            // Within 80 frames the animation ends, and this same tile object is back on top of its
            // stack with IN_STACK status.
            Assert.True(TickUntil(Host, () => Game.Player.PlayerState != Player.State.ANIMATED, 80));
            Assert.Empty(Game2D.HorizontalTransformationsInPlay);
            Assert.Same(Tile, Game2D.HorizontalTransformationsStack.Last());
            Assert.Equal(Transformation.Status.IN_STACK, Tile.CurrentStatus);
        }

        [Fact]
        public void WalkingIntoTheExitStartsTheNextLevelAndLevelFourteenLeadsToLevelZero()
        {
            PluginHost Host = Harness.Start();
            Game2D Game = Host.Game();
            Game.Player.X = 380;
            Assert.True(TickUntil(Host, () => Game.CurrentLevel == 1));
            // Reaching the exit stops the music loop and plays it again, so those are the last two
            // entries in the sound log.
            Assert.Equal(new[] { "stop Music (loop)", "play Music (loop)" }, SoundEffect.Log.Skip(SoundEffect.Log.Count - 2));

            Game.StartLevel(14);
            Game.Player.X = 440;
            // The wait is for any change of level, so a jump to a wrong level fails on the next
            // assert instead of timing out.
            Assert.True(TickUntil(Host, () => Game.CurrentLevel != 14));
            Assert.Equal(0, Game.CurrentLevel);
        }

        [Fact]
        public void FallingOffTheScreenThroughLevelSixsFloorGapStartsLevelSixAgain()
        {
            PluginHost Host = Harness.Start();
            Game2D Game = Host.Game();
            Game.StartLevel(6);
            Player Faller = Game.Player;
            Faller.X = 250;

            // A fall off the screen restarts the level with a new Player object, so the wait is
            // for the object to change. The old one is left below Y 400.
            Assert.True(TickUntil(Host, () => Game.Player != Faller));
            Assert.True(Faller.Y > 400);
            Assert.Equal(6, Game.CurrentLevel);
            // Precision 0 rounds both values, so the new figure's X only has to round to 70.
            Assert.Equal(70, Game.Player.X, 0);

            // Level 9's start cell lies in the border, inside the screen.
            Game.StartLevel(9);
            Player Walker = Game.Player;
            Host.Frames(10);
            Assert.Same(Walker, Game.Player);
        }

        [Fact]
        public void AWormOffTheScreenIsPutBackOnlyOnAResetableLevel()
        {
            PluginHost Host = Harness.Start();
            Game2D Game = Host.Game();
            Game.StartLevel(14);
            Player Lost = Game.Worm;
            Lost.X = 700;
            // On level 14 a worm at X 700 is replaced within two frames. The new worm lands
            // between X 260 and 264 and becomes the figure's only child.
            Host.Frames(2);

            Assert.NotSame(Lost, Game.Worm);
            Assert.InRange(Game.Worm.X, 260, 264);
            Assert.Equal(new[] { Game.Worm }, Game.Player.PlayerChildren);

            Game.StartLevel(4);
            Lost = Game.Worm;
            Lost.X = 700;
            Host.Frames(2);
            // On level 4 the same worm object is kept, so that level does not put its worm back.
            Assert.Same(Lost, Game.Worm);
        }

        [Fact]
        public void TheWormWalksDropsATileEveryFiveSecondsAndSharesTheFiguresTransformations()
        {
            PluginHost Host = Harness.Start();
            Game2D Game = Host.Game();
            Game.StartLevel(4);
            Player Worm = Game.Worm;
            float WormX = Worm.X;
            Assert.Contains(Worm, Game.Player.PlayerChildren);

            Host.Frames(3);
            // Four frames after start (Start's frame plus these three), the worm has dropped one
            // tile, flagged IsPoop.
            Transformation Drop = Assert.Single(Game2D.WormTransformationsInPlay);
            Assert.True(Drop.IsPoop);
            Host.Frames(290);
            // At 294 frames there is still only one drop, and at 324 there are two, so the second
            // drop falls between them.
            Assert.Single(Game2D.WormTransformationsInPlay);
            Host.Frames(30);
            Assert.Equal(2, Game2D.WormTransformationsInPlay.Count);
            Assert.True(Worm.X > WormX);

            // The expected worm matrix is its current one with the drop's own transformation
            // applied, chosen by the drop's type.
            Matrix2D Expected = Worm.TransformationMatrix.Copy();
            switch (Drop.TransformationType)
            {
                case Transformation.Type.HORIZONTAL_REFLECTION: Expected.HorizontalReflect(); break;
                case Transformation.Type.VERTICAL_REFLECTION: Expected.VerticalReflect(); break;
                case Transformation.Type.CLOCKWISE_ROTATION: Expected.RotateCW(); break;
                case Transformation.Type.COUNTER_CLOCKWISE_ROTATION: Expected.RotateCCW(); break;
            }
            // The drop is moved onto the figure, so the next frame the figure meets it.
            Drop.X = Game.Player.X;
            Drop.Y = Game.Player.Y;
            Host.Frame();
            Assert.Equal(Player.State.ANIMATED, Game.Player.PlayerState);
            Assert.Same(Drop, Game.Player.AnimationTransformation);
            // Meeting the worm's drop animates the figure, and the same transformation is applied
            // to the worm's matrix.
            Assert.True(Expected == Worm.TransformationMatrix);

            // After the animation the drop is gone from the worm's list and from the union of
            // in-play tiles, and the horizontal stack still holds 2.
            Host.Frames(70);
            Assert.DoesNotContain(Drop, Game2D.WormTransformationsInPlay);
            Assert.DoesNotContain(Drop, Game2D.MakeUnionTransformationsInPlay());
            Assert.Empty(Game2D.HorizontalTransformationsInPlay);
            Assert.Equal(2, Game2D.HorizontalTransformationsStack.Count);
        }

        [Fact]
        public void AFrameDrawsTheBlocksTheDoorsTheTilesTheWormAndTheFigure()
        {
            PluginHost Host = Harness.Start();
            Game2D Game = Host.Game();
            Game.StartLevel(4);
            // Start's frame plus three more is enough for the worm's first drop to appear in the
            // draw list.
            Host.Frames(3);
            string[] Drawn = Host.Drawn();

            Assert.Contains("Square", Drawn);
            Assert.Contains("MiddleU", Drawn);
            Assert.Contains("DoorRotate180", Drawn);
            // Exactly two textures are named HorizontalReflection_0.
            Assert.Equal(2, Drawn.Count(t => t == "HorizontalReflection_0"));
            Assert.Contains(Drawn, t => t.EndsWith("_2"));
            Assert.Contains(Drawn, t => t.StartsWith("Worm0_"));
            Assert.Contains(Drawn, t => t.StartsWith("Player0_"));
            // The three buttons come last in the draw list, in this order.
            Assert.Equal(new[] { "SoundOn_0", "Restart_0", "Help_0" }, Drawn.Skip(Drawn.Length - 3));
        }
    }
}
