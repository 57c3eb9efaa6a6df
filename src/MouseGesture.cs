/*
 * Turns a mouse drag into one of a few gesture kinds. Update runs once per frame with the current
 * mouse state and finds press and release by comparing against the previous call. It feeds each
 * frame's position through RecordGesture into MouseTrack. On release it tries the classifiers in a
 * fixed order: click, horizontal line, vertical line, counterclockwise circle, clockwise circle.
 * The first match, or None after a rejection sound and a count in BadDrawsSoFar, goes into
 * GestureQueue with the mean point of the track. A drag that leaves the game area or rests too
 * long is dropped before release and writes nothing to GestureQueue.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using SilverArcade.SilverSprite;
using SilverArcade.SilverSprite.Graphics;

namespace SuperTransformation
{
    public class MouseGesture
    {
        /// <summary>
        /// Points of the current drag, in order, at most one per frame and never two equal in a
        /// row; emptied on press, on release, on blocked frames and when a drag is dropped.
        /// </summary>
        public List<Vector2> MouseTrack = new List<Vector2>();
        /// <summary>
        /// A track with this many points or fewer is a click, so a press plus at most one move
        /// before release counts as a click.
        /// </summary>
        public const int MOUSE_TRACK_CUTOFF_COUNT_LOWER = 2;
        /// <summary>
        /// Seconds the pointer may rest during a drag before the drag is dropped; the timer is
        /// reduced by each frame's elapsed seconds.
        /// </summary>
        private const float MOTIONLESS_MAX = 2f;
        /// <summary>
        /// Smallest sweep, from the first to the last point around the track's mean point, that a
        /// circle must cover.
        /// </summary>
        public const int MIN_ROTATION_GESTURE_ANGLE = 180; //Measured in degrees!!!!
        public int BrushWidth = 10, BrushHeight = 10;
        /// <summary>
        /// A line's bounding box must have its long side at least this many times its short side,
        /// compared after integer division in VerticalLine.
        /// </summary>
        private const float LINE_LONG_BY_SHORT_RATIO = 5f;
        private const float SQUARISH_RATIO = 2f;
        public bool MouseOnScreen = true;
        /// <summary>
        /// Result of one finished drag: its kind and the mean of its points. Being a struct, it is
        /// copied on assignment.
        /// </summary>
        public struct Gesture
        {
            public enum Type
            {
                None,
                CounterClockWiseCircle,
                ClockWiseCircle,
                VerticalLine,
                HorizontalLine,
                Click
            }
            public Type GestureType;
            public float CenterX, CenterY;
            public Gesture(Type GestureType)
            {
                CenterX = 0f;
                CenterY = 0f;
                this.GestureType = GestureType;
            }
        }
        public Vector2 DrawPosition;
        public Texture2D BrushTexture;
        /// <summary>
        /// Overwritten at each release that ends a recorded drag; blocked frames and dropped drags
        /// leave the previous value in place.
        /// </summary>
        public Gesture GestureQueue = new Gesture(Gesture.Type.None);
        /// <summary>
        /// The two button flags hold this call's and the last call's state so press and release
        /// appear as edges; Recording turns false when a drag is dropped, so its release is
        /// ignored.
        /// </summary>
        private bool MouseDown, PreviousMouseDown, Recording;
        /// <summary>
        /// Meaningful only while Motionless is true; RecordGesture arms it on the first still frame
        /// and counts it down on later ones.
        /// </summary>
        private float MotionlessTimer;
        private bool Motionless;
        /// <summary>
        /// Played without a null check when a track matches nothing and Game2D.Mute is false, so it
        /// must be assigned before such a release.
        /// </summary>
        public static SilverArcade.SilverSprite.Audio.SoundEffect REJECT_GESTURE_SOUND;
        /// <summary>
        /// Counts rejected tracks and is only ever increased here.
        /// </summary>
        public int BadDrawsSoFar;
        /// <summary>
        /// Must run every frame, because edges are found by comparing with the previous call. While
        /// Blocked, button edges are still tracked, but the track is emptied instead of extended.
        /// </summary>
        public void Update(SilverArcade.SilverSprite.Input.MouseState MouseState, GameTime gameTime, bool Blocked)
        {
            PreviousMouseDown = MouseDown;
            MouseDown = (MouseState.LeftButton == SilverArcade.SilverSprite.Input.ButtonState.Pressed);
            // Elapsed seconds since the last frame; used only by the stillness timer.
            float FrameTime = (float)gameTime.ElapsedGameTime.TotalSeconds;
            if (!Blocked)
            {
                if (MouseDown && !PreviousMouseDown)
                {
                    // Motionless is reset so the press point arms a fresh timer instead of
                    // continuing an old countdown.
                    MouseTrack.Clear();
                    Recording = true;
                    Motionless = false;
                    RecordGesture(MouseState.X, MouseState.Y, MouseTrack, FrameTime);
                }
                else if (MouseDown && PreviousMouseDown && Recording)
                {
                    RecordGesture(MouseState.X, MouseState.Y,
                        MouseTrack, FrameTime);
                }
                else if (!MouseDown && PreviousMouseDown && Recording && MouseTrack.Count > 0)
                {
                    Recording = false;
                    // The first match wins. A straight track of two points is therefore a click,
                    // and the horizontal test runs before the vertical one. Every classifier after
                    // Click sees at least three points.
                    if (Click(MouseTrack))
                    {
                        GestureQueue = new Gesture(Gesture.Type.Click);
                    }
                    else if (HorizontalLine(MouseTrack))
                    {
                        GestureQueue = new Gesture(Gesture.Type.HorizontalLine);
                    }
                    else if (VerticalLine(MouseTrack))
                    {
                        GestureQueue = new Gesture(Gesture.Type.VerticalLine);
                    }
                    else if (CounterClockCircle(MouseTrack))
                    {
                        GestureQueue = new Gesture(Gesture.Type.CounterClockWiseCircle);
                    }
                    else if (ClockCircle(MouseTrack))
                    {
                        GestureQueue = new Gesture(Gesture.Type.ClockWiseCircle);
                    }
                    else
                    {
                        if(Game2D.Mute == false)
                            REJECT_GESTURE_SOUND.Play();
                        // Only unmatched tracks reach this branch; dropped drags never do.
                        BadDrawsSoFar++;
                        GestureQueue = new Gesture(Gesture.Type.None);
                    }
                    GestureQueue.CenterX = 0f;
                    GestureQueue.CenterY = 0f;
                    foreach (Vector2 v in MouseTrack)
                    {
                        GestureQueue.CenterX += v.X;
                        GestureQueue.CenterY += v.Y;
                    }
                    // The track always holds at least one point here: leaving the screen or staying
                    // still clears Recording, and a release with the track emptied while blocked is
                    // skipped; the mean of points (10,20) and (30,40) gives (20,30).
                    GestureQueue.CenterX /= MouseTrack.Count;
                    GestureQueue.CenterY /= MouseTrack.Count;
                    MouseTrack.Clear();
                }
            }
            else
            {
                // Points are dropped, but Recording keeps its value, so a drag still held when
                // blocking ends carries on with a fresh track.
                MouseTrack.Clear();
            }
        }
        /// <summary>
        /// Appends the position if it differs from the last point. A position outside 0 to
        /// Game2D.Width by 0 to Game2D.Height ends the drag instead; values equal to the width or
        /// height still count as inside.
        /// </summary>
        public void RecordGesture(int x, int y, List<Vector2> mouseTrack, float FrameTime)
        {
            Vector2 CurrentMousePos = new Vector2(x, y);
            if (mouseTrack.Count == 0 ||
                CurrentMousePos.X != mouseTrack.Last().X ||
                CurrentMousePos.Y != mouseTrack.Last().Y)
            {
                if (CurrentMousePos.X > Game2D.Width || CurrentMousePos.X < 0 ||
                    CurrentMousePos.Y > Game2D.Height || CurrentMousePos.Y < 0)
                {
                    // Leaving the area drops the whole drag, so its release produces no gesture.
                    mouseTrack.Clear();
                    Recording = false;
                }
                else
                {
                    mouseTrack.Add(CurrentMousePos);
                    Motionless = false;
                }
            }
            // A new point equals the last entry too, so a move starts the stillness timer again
            // here and only the frames held still count it down.
            if (mouseTrack.Count > 0 &&
                CurrentMousePos.X == mouseTrack.Last().X &&
                CurrentMousePos.Y == mouseTrack.Last().Y)
            {
                if (!Motionless)
                {
                    // With frames of 1/60 second, the timer at MOTIONLESS_MAX reaches zero after
                    // about 120 more still frames.
                    MotionlessTimer = MOTIONLESS_MAX;
                    Motionless = true;
                }
                else
                {
                    MotionlessTimer -= FrameTime;
                    if (MotionlessTimer <= 0f)
                    {
                        // Resting too long drops the drag in the same way as leaving the area.
                        mouseTrack.Clear();
                        Recording = false;
                        Motionless = false;
                    }
                }
            }
            else
            {
                // Only reached when the track was just emptied for leaving the area, so the timer
                // is disarmed.
                Motionless = false;
            }
        }
        public bool Click(List<Vector2> mouseTrack)
        {
            if(mouseTrack.Count <= MOUSE_TRACK_CUTOFF_COUNT_LOWER)
                return true;
            return false;
        }
        /// <summary>
        /// Swaps the axes and reuses the vertical test. A horizontal line is one whose X moves the
        /// same way at every step and whose width is at least LINE_LONG_BY_SHORT_RATIO times its
        /// height.
        /// </summary>
        public bool HorizontalLine(List<Vector2> mouseTrack)
        {
            Vector2[] MouseTrackArray = mouseTrack.ToArray();
            int[] XTrack = new int[MouseTrackArray.Length];
            int[] YTrack = new int[MouseTrackArray.Length];
            for(int i = 0; i < MouseTrackArray.Length; i++)
            {
                XTrack[i] = (int)MouseTrackArray[i].X;
                YTrack[i] = (int)MouseTrackArray[i].Y;
            }
            return VerticalLine(YTrack, XTrack);
        }
        public bool VerticalLine(List<Vector2> mouseTrack)
        {
            Vector2[] MouseTrackArray = mouseTrack.ToArray();
            int[] XTrack = new int[MouseTrackArray.Length];
            int[] YTrack = new int[MouseTrackArray.Length];
            for (int i = 0; i < MouseTrackArray.Length; i++)
            {
                XTrack[i] = (int)MouseTrackArray[i].X;
                YTrack[i] = (int)MouseTrackArray[i].Y;
            }
            return VerticalLine(XTrack, YTrack);
        }
        /// <summary>
        /// The sign of the first-to-last change in ys must match every step's sign, so any step
        /// that reverses or stalls rejects the track. If the ys start and end at the same value,
        /// the track passes only when ys never changes.
        /// </summary>
        public bool VerticalLine(int[] xs, int[] ys)
        {
            int VerticalSignMono = Math.Sign(ys[(ys.Length - 1)] - ys[0]);
            int MinX = int.MaxValue;
            int MaxX = int.MinValue;
            int MinY = int.MaxValue;
            int MaxY = int.MinValue;
            for(int i = 0; i < xs.Length; i++)
            {
                if (i < xs.Length - 1)
                {
                    if (VerticalSignMono != Math.Sign(ys[i + 1] - ys[i]))
                        return false;
                }
                MinX = Math.Min(MinX, xs[i]);
                MaxX = Math.Max(MaxX, xs[i]);
                MinY = Math.Min(MinY, ys[i]);
                MaxY = Math.Max(MaxY, ys[i]);
            }
            // The division truncates. A height of 49 over a width of 10 gives 4 and fails; 50 over
            // 10 gives 5 and passes. A zero width skips the ratio test and passes.
            if (MaxX - MinX != 0 && (MaxY - MinY) / (MaxX - MinX) < LINE_LONG_BY_SHORT_RATIO)
                return false;
            return true;
        }
        /// <summary>
        /// Rejects a bounding box whose longer side is more than SQUARISH_RATIO times the shorter,
        /// using truncating integer division, so 29 by 10 gives 2 and still fits.
        /// </summary>
        public bool FitsInSquarishRectangle(List<Vector2> mouseTrack)
        {
            Vector2[] MouseTrackArray = mouseTrack.ToArray();
            int[] XTrack = new int[MouseTrackArray.Length];
            int[] YTrack = new int[MouseTrackArray.Length];
            for (int i = 0; i < MouseTrackArray.Length; i++)
            {
                XTrack[i] = (int)MouseTrackArray[i].X;
                YTrack[i] = (int)MouseTrackArray[i].Y;
            }
            int MinX = int.MaxValue;
            int MaxX = int.MinValue;
            int MinY = int.MaxValue;
            int MaxY = int.MinValue;
            for (int i = 0; i < XTrack.Length; i++)
            {
                MinX = Math.Min(MinX, XTrack[i]);
                MaxX = Math.Max(MaxX, XTrack[i]);
                MinY = Math.Min(MinY, YTrack[i]);
                MaxY = Math.Max(MaxY, YTrack[i]);
            }
            if (MaxX - MinX != 0 && ((MaxY - MinY) / (MaxX - MinX)) > SQUARISH_RATIO ||
                MaxY - MinY != 0 && ((MaxX - MinX) / (MaxY - MinY)) > SQUARISH_RATIO)
                return false;
            return true;
        }
        /// <summary>
        /// Uses the mean point as the center. The sweep from the first to the last point is taken
        /// the long way round, and every step must turn the same way. The track must also fit
        /// FitsInSquarishRectangle.
        /// </summary>
        public bool ClockCircle(List<Vector2> mouseTrack)
        {
            Vector2 Center;
            float X = 0f;
            float Y = 0f;
            for (int i = 0; i < mouseTrack.Count(); i++)
            {
                X += mouseTrack[i].X;
                Y += mouseTrack[i].Y;
            }
            Center.X = X / mouseTrack.Count();
            Center.Y = Y / mouseTrack.Count();
            Vector2 Start = mouseTrack[0];
            Vector2 End = mouseTrack[mouseTrack.Count - 1];
            Vector2 StartToCenter = Start - Center;
            Vector2 EndToCenter = End - Center;
            StartToCenter.Normalize();
            EndToCenter.Normalize();
            float DotProduct = (StartToCenter.X * EndToCenter.X) + (StartToCenter.Y * EndToCenter.Y);
            float CrossProduct = (StartToCenter.X * EndToCenter.Y) - (StartToCenter.Y * EndToCenter.X);
            // A negative cross product from start to end is how a sweep of more than half a turn
            // in the positive-cross direction ends, so that sign is required first.
            if (CrossProduct >= 0)
            {
                return false;
            }
            // Example: a start direction of (1,0) and an end of (0,-1) give dot 0 and cross -1, so
            // acos gives 90 degrees and the sweep is 360 - 90 = 270.
            double StartEndRotationRadians = 2 * Math.PI - Math.Acos(DotProduct);
            double StartEndRotationAngle = StartEndRotationRadians * 180.0 / Math.PI;
            if (StartEndRotationAngle >= MIN_ROTATION_GESTURE_ANGLE)
            {
                // Each step must turn with a strictly positive cross product around the center.
                // With screen Y growing downward, that is a clockwise turn on screen. A step along
                // one ray from the center rejects the track.
                for (int i = 1; i < mouseTrack.Count; i++)
                {
                    Vector2 PointOne = mouseTrack[i - 1] - Center;
                    Vector2 PointTwo = mouseTrack[i] - Center;
                    PointOne.Normalize();
                    PointTwo.Normalize();
                    float CPTwo = (PointOne.X * PointTwo.Y) - (PointTwo.X * PointOne.Y);
                    if (CPTwo > 0)
                        continue;
                    return false;
                }
                return FitsInSquarishRectangle(mouseTrack);
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Mirrors ClockCircle with every sign reversed: the start-to-end cross product must be
        /// positive and each step's must not be.
        /// </summary>
        public bool CounterClockCircle(List<Vector2> mouseTrack)
        {
            Vector2 Center;
            float X = 0f;
            float Y = 0f;
            for (int i = 0; i < mouseTrack.Count(); i++)
            {
                X += mouseTrack[i].X;
                Y += mouseTrack[i].Y;
            }
            Center.X = X / mouseTrack.Count();
            Center.Y = Y / mouseTrack.Count();
            Vector2 Start = mouseTrack[0];
            Vector2 End = mouseTrack[mouseTrack.Count - 1];
            Vector2 StartToCenter = Start - Center;
            Vector2 EndToCenter = End - Center;
            StartToCenter.Normalize();
            EndToCenter.Normalize();
            float DotProduct = (StartToCenter.X * EndToCenter.X) + (StartToCenter.Y * EndToCenter.Y);
            float CrossProduct = (StartToCenter.X * EndToCenter.Y) - (StartToCenter.Y * EndToCenter.X);
            if (CrossProduct <= 0)
            {
                return false;
            }
            double StartEndRotationRadians = 2 * Math.PI - Math.Acos(DotProduct);
            double StartEndRotationAngle = StartEndRotationRadians * 180.0 / Math.PI;
            if (StartEndRotationAngle >= MIN_ROTATION_GESTURE_ANGLE)
            {
                for (int i = 1; i < mouseTrack.Count; i++)
                {
                    Vector2 PointOne = mouseTrack[i - 1] - Center;
                    Vector2 PointTwo = mouseTrack[i] - Center;
                    PointOne.Normalize();
                    PointTwo.Normalize();
                    float CPTwo = (PointOne.X * PointTwo.Y) - (PointTwo.X * PointOne.Y);
                    // Unlike ClockCircle, a step that does not turn is accepted here; only a step
                    // with a positive cross product rejects the track.
                    if (CPTwo <= 0)
                        continue;
                    return false;
                }
                return FitsInSquarishRectangle(mouseTrack);
            }
            else
            {
                return false;
            }
        }
    }
}
