/*
 * Tests MouseGesture's shape checks directly, then a whole stroke fed through Update, then a
 * button's states driven through PluginHost. A stroke fed to Update is a press at its first point,
 * one update per later point, optional held updates and a release. The gesture type is read from
 * GestureQueue after the release.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Host;
using SilverArcade.SilverSprite;
using SilverArcade.SilverSprite.Input;
using Xunit;

namespace SuperTransformation.Tests
{
    public class MouseGestureTests
    {
        private static List<Vector2> Track(params (int X, int Y)[] Points)
        {
            return Points.Select(p => new Vector2(p.X, p.Y)).ToList();
        }

        /// <summary>
        /// Points round an ellipse, Degrees of it from the top, clockwise on the screen.
        /// </summary>
        private static List<Vector2> Arc(int RadiusX, int RadiusY, int Degrees, bool Clockwise)
        {
            // There are Degrees / 15 + 1 points, centred at (300, 200). For Arc(40, 40, 300, true)
            // that is 21 points: the first at (300, 160) and the second at angle -75°, which
            // rounds to (310, 161).
            return Enumerable.Range(0, Degrees / 15 + 1).Select(i =>
            {
                double a = (Clockwise ? 1 : -1) * i * 15 * Math.PI / 180 - Math.PI / 2;
                return new Vector2((int)Math.Round(300 + RadiusX * Math.Cos(a)), (int)Math.Round(200 + RadiusY * Math.Sin(a)));
            }).ToList();
        }

        /// <summary>
        /// Every update gets the same GameTime, with zero total time and one host frame elapsed.
        /// </summary>
        private static MouseGesture.Gesture.Type Gesture(MouseGesture g, int HeldFrames, params (int X, int Y)[] Points)
        {
            GameTime Time = new GameTime(TimeSpan.Zero, PluginHost.FrameTime);
            g.Update(new MouseState(Points[0].X, Points[0].Y, ButtonState.Pressed), Time, false);
            foreach (var (X, Y) in Points.Skip(1))
                g.Update(new MouseState(X, Y, ButtonState.Pressed), Time, false);
            for (int i = 0; i < HeldFrames; i++)
                g.Update(new MouseState(Points.Last().X, Points.Last().Y, ButtonState.Pressed), Time, false);
            g.Update(new MouseState(Points.Last().X, Points.Last().Y, ButtonState.Released), Time, false);
            return g.GestureQueue.GestureType;
        }

        [Fact]
        public void ATrackOfTwoPointsIsAClickAndOfThreeIsNot()
        {
            MouseGesture g = new MouseGesture();
            // The count of points decides a click: two points 5 apart are a click, three are not.
            Assert.True(g.Click(Track((0, 0), (5, 0))));
            Assert.False(g.Click(Track((0, 0), (5, 0), (10, 0))));
        }

        [Fact]
        public void ALineMovesOneWayAndIsFiveTimesLongerThanWide()
        {
            MouseGesture g = new MouseGesture();
            // The first track is 60 tall and 12 wide, exactly five times, and passes. At 59 tall
            // the second fails, so the ratio is at least 5.
            Assert.True(g.VerticalLine(new[] { 0, 4, 8, 12 }, new[] { 0, 20, 40, 60 }));
            Assert.False(g.VerticalLine(new[] { 0, 4, 8, 12 }, new[] { 0, 20, 40, 59 }));
            // Here the y values go back from 20 to 10, so the line does not move one way.
            Assert.False(g.VerticalLine(new[] { 0, 0, 0, 0 }, new[] { 0, 20, 10, 60 }));
            Assert.True(g.HorizontalLine(Track((0, 0), (20, 1), (40, 2), (60, 3))));
            Assert.False(g.HorizontalLine(Track((0, 0), (0, 20), (0, 40))));
        }

        [Fact]
        public void ACircleTurnsOneWayAtEveryStepInASquarishBox()
        {
            MouseGesture g = new MouseGesture();
            Assert.True(g.ClockCircle(Arc(40, 40, 300, true)));
            Assert.False(g.CounterClockCircle(Arc(40, 40, 300, true)));
            Assert.True(g.CounterClockCircle(Arc(40, 40, 300, false)));
            Assert.False(g.ClockCircle(Arc(40, 40, 300, false)));
            // A 40 by 130 ellipse has a box of 80 by 260, which is too far from square.
            Assert.False(g.ClockCircle(Arc(40, 130, 300, true)));
            List<Vector2> Back = Arc(40, 40, 300, true);
            // Repeating an earlier point two steps on makes one step turn back against the rest of
            // the track.
            Back.Insert(5, Back[3]);
            Assert.False(g.ClockCircle(Back));
        }

        [Fact]
        public void LeavingTheScreenOrHoldingStillAbandonsTheStroke()
        {
            MouseGesture g = new MouseGesture();
            // The third point, at x 641, is read as leaving the screen, so the stroke ends as
            // None.
            Assert.Equal(MouseGesture.Gesture.Type.None, Gesture(g, 0, (600, 100), (620, 100), (641, 100), (630, 100)));
            // Holding still for 130 updates abandons the stroke, but holding for 100 still gives a
            // click, so the limit lies between the two. Neither abandoned stroke counts as a bad
            // draw.
            Assert.Equal(MouseGesture.Gesture.Type.None, Gesture(g, 130, (100, 100)));
            Assert.Equal(0, g.BadDrawsSoFar);
            Assert.Equal(MouseGesture.Gesture.Type.Click, Gesture(g, 100, (100, 100)));
            Assert.Equal(MouseGesture.Gesture.Type.HorizontalLine, Gesture(g, 0, (100, 100), (150, 100), (200, 100)));
            // A fresh MouseGesture takes a 150-point track, x 100 to 249, as a horizontal line as
            // well.
            Assert.Equal(MouseGesture.Gesture.Type.HorizontalLine, Gesture(new MouseGesture(), 0, Enumerable.Range(100, 150).Select(x => (x, 100)).ToArray()));
        }
    }

    public class ButtonTests
    {
        [Fact]
        public void AButtonHoversIsDownAndIsJustReleasedThenShowsItsPressedArtAMoment()
        {
            PluginHost Host = Harness.Start();
            Button Restart = Host.Game().RestartButton;
            // The point (548, 436) and the later release point (580, 468) are 16 either side of
            // the Restart button's point (564, 452) used in MouseTests.
            Host.Move(548, 436);
            Host.Frame();
            Assert.Equal(Button.State.HOVER, Restart.CurrentState);
            Assert.Contains("Restart_1", Host.Drawn());
            Host.Press(true);
            Host.Frame();
            Assert.Equal(Button.State.DOWN, Restart.CurrentState);
            Assert.Contains("Restart_2", Host.Drawn());
            // The release at (580, 468) still reports JUST_RELEASED.
            Host.Move(580, 468);
            Host.Press(false);
            Host.Frame();
            Assert.Equal(Button.State.JUST_RELEASED, Restart.CurrentState);

            // Once the pointer leaves, the state is UP, but Restart_2 stays drawn. Restart_0 is
            // back within 12 more frames.
            Host.Move(600, 300);
            Host.Frame();
            Assert.Equal(Button.State.UP, Restart.CurrentState);
            Assert.Contains("Restart_2", Host.Drawn());
            Host.Frames(12);
            Assert.Contains("Restart_0", Host.Drawn());
        }
    }
}
