/*
 * Feeds whole mouse strokes and clicks through PluginHost with the Harness helpers and checks what
 * the game does with them. It covers drawn gestures becoming tiles, dragging tiles from a stack
 * and back, the click jump, and the mute, restart and help buttons. Each stroke is a press, a
 * frame per point and a release, so its effect shows in the frame after the release.
 */
using System;
using System.Linq;
using Host;
using SilverArcade.SilverSprite.Audio;
using Xunit;

namespace SuperTransformation.Tests
{
    public class MouseTests
    {
        /// <summary>
        /// The button points are 44 apart on one row.
        /// </summary>
        private const int MUTE_X = 520, RESTART_X = 564, HELP_X = 608, BUTTON_Y = 452;

        /// <summary>
        /// Screen points round a circle of radius 40, 300 degrees from the top, clockwise on the
        /// screen when Clockwise (y grows downward).
        /// </summary>
        private static (int X, int Y)[] Circle(int CenterX, int CenterY, bool Clockwise)
        {
            // There are 21 points, 15 degrees apart, covering 300 degrees. With centre (300, 200)
            // the first point is (300, 160).
            return Enumerable.Range(0, 21).Select(i =>
            {
                double a = (Clockwise ? 1 : -1) * i * 15 * Math.PI / 180 - Math.PI / 2;
                return ((int)Math.Round(CenterX + 40 * Math.Cos(a)), (int)Math.Round(CenterY + 40 * Math.Sin(a)));
            }).ToArray();
        }

        [Fact]
        public void GesturesPutTilesInPlayAtTheirCentreOrAreRejected()
        {
            PluginHost Host = Harness.Start();
            Host.Stroke((230, 200), (250, 200), (270, 200), (290, 200), (310, 200));

            Transformation Tile = Assert.Single(Game2D.HorizontalTransformationsInPlay);
            // The stroke's centre is (270, 200), and the tile is put 16 left and 16 up of it, at
            // (254, 184). One of the two stack tiles is used.
            Assert.Equal(254, Tile.X);
            Assert.Equal(184, Tile.Y);
            Assert.Equal(Transformation.Status.IN_PLAY, Tile.CurrentStatus);
            Assert.Single(Game2D.HorizontalTransformationsStack);
            Assert.Contains("play DropTransformation", SoundEffect.Log);

            // Level 0 has no vertical reflections.
            Host.Stroke((400, 100), (400, 120), (400, 140), (400, 160));
            Assert.Empty(Game2D.VerticalTransformationsInPlay);

            // This zigzag matches no shape, so it counts one bad draw, plays the reject sound and
            // adds no tile.
            Host.Stroke((100, 100), (140, 130), (100, 160), (140, 190), (100, 220));
            Assert.Equal(1, Host.Game().MouseGesture.BadDrawsSoFar);
            Assert.Equal("play RejectGesture", SoundEffect.Log.Last());
            Assert.Single(Game2D.MakeUnionTransformationsInPlay());

            Host.Game().StartLevel(2);
            // On level 2 a clockwise circle gives a clockwise rotation and a counter-clockwise
            // circle gives the other kind. One clockwise tile is left on its stack.
            Host.Stroke(Circle(300, 200, true));
            Assert.Single(Game2D.ClockwiseTransformationsInPlay);
            Host.Stroke(Circle(300, 200, false));
            Assert.Single(Game2D.CounterClockwiseTransformationsInPlay);
            Assert.Single(Game2D.ClockwiseTransformationsStack);
        }

        [Fact]
        public void AStackTileDraggedIntoTheLevelStaysAndDraggedBelowItGoesBack()
        {
            PluginHost Host = Harness.Start();
            Transformation Top = Game2D.HorizontalTransformationsStack.Last();
            // The drag starts on the horizontal stack at (48, 450) and is released at (300, 200).
            Host.Stroke((48, 450), (200, 300), (300, 200));

            Assert.Same(Top, Assert.Single(Game2D.HorizontalTransformationsInPlay));
            // The dragged tile also lands 16 left and up of the release point, and the drag is not
            // counted as a bad draw.
            Assert.Equal(284, Top.X);
            Assert.Equal(184, Top.Y);
            Assert.False(Top.IsGrabbed);
            Assert.Null(Game2D.GrabbedTransformation);
            Assert.Single(Game2D.HorizontalTransformationsStack);
            Assert.Equal(0, Host.Game().MouseGesture.BadDrawsSoFar);

            Host.Move(300, 200);
            Host.Press(true);
            Host.Frame();
            Assert.True(Top.IsGrabbed);
            Assert.True(Game2D.IsDraggingTransformation);
            Host.Move(350, 470);
            Host.Frame();
            // While grabbed, the tile follows the pointer 16 to its left: 350 − 16 = 334.
            Assert.Equal(334, Top.X);
            // Released at y 470, the tile goes back on top of its stack at HORIZONTAL_STACK_X.
            Host.Press(false);
            Host.Frame();

            Assert.Empty(Game2D.HorizontalTransformationsInPlay);
            Assert.Same(Top, Game2D.HorizontalTransformationsStack.Last());
            Assert.Equal(Game2D.HORIZONTAL_STACK_X, Top.X);
        }

        [Fact]
        public void AClickMakesTheWalkingFigureJump()
        {
            PluginHost Host = Harness.Start();
            Host.Frames(10);
            Host.Click(400, 200);

            Assert.Equal(Player.State.JUMPING, Host.Game().Player.PlayerState);
            // A negative Vy moves the figure up the screen, where y grows downward.
            Assert.True(Host.Game().Player.Vy < 0);
            Assert.Contains("play Jump", SoundEffect.Log);
        }

        [Fact]
        public void MuteSilencesTheSoundsAndPausesTheMusicUntilPressedAgain()
        {
            PluginHost Host = Harness.Start();
            Host.Frames(10);
            Host.Click(MUTE_X, BUTTON_Y);

            Assert.True(Game2D.Mute);
            // The sound log was cleared by Start, so muting leaves only the music's pause in it.
            Assert.Equal(new[] { "pause Music (loop)" }, SoundEffect.Log);
            Assert.Contains("SoundOff_0", Host.Drawn());
            // A click while muted still makes the figure jump, but adds no Jump entry to the log.
            Host.Click(400, 200);
            Assert.True(Host.Game().Player.Vy < 0);
            Assert.Single(SoundEffect.Log);

            Host.Click(MUTE_X, BUTTON_Y);
            Assert.False(Game2D.Mute);
            Assert.Equal("play Music (loop)", SoundEffect.Log.Last());
        }

        [Fact]
        public void RestartStartsTheLevelAgainAndHelpShowsAndHidesTheHelp()
        {
            PluginHost Host = Harness.Start();
            Game2D Game = Host.Game();
            Player Before = Game.Player;
            Host.Stroke((230, 200), (250, 200), (270, 200), (290, 200));
            // Restart builds a new Player object, clears the tile placed by the stroke and refills
            // the horizontal stack to 2.
            Host.Click(RESTART_X, BUTTON_Y);

            Assert.NotSame(Before, Game.Player);
            Assert.Empty(Game2D.HorizontalTransformationsInPlay);
            Assert.Equal(2, Game2D.HorizontalTransformationsStack.Count);

            // Each click on Help toggles HelpLevel in the draw list.
            Host.Click(HELP_X, BUTTON_Y);
            Assert.Contains("HelpLevel", Host.Drawn());
            Host.Click(HELP_X, BUTTON_Y);
            Assert.DoesNotContain("HelpLevel", Host.Drawn());
        }
    }
}
