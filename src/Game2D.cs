using System;
using System.Collections.Generic;
using SilverArcade.SilverSprite;
using SilverArcade.SilverSprite.Audio;
using SilverArcade.SilverSprite.Graphics;
using SilverArcade.SilverSprite.Input;

namespace SuperTransformation
{
    /// <summary>
    /// The game that Page.xaml holds: it loads the content, runs the current level (the figure, the
    /// worm and the tiles in play) and turns the mouse into gestures, drags and button presses.
    /// The level, the stacks and the tiles in play are static, since the other classes read them.
    /// </summary>
    public class Game2D : Game
    {
        public const int BLOCK_SIZE = 32;
        public const int DOOR_WIDTH = 20;
        public const int DOOR_HEIGHT = 28;
        // The figure is a door's size, so that it fits a door in every facing.
        public const int PLAYER_WIDTH = DOOR_WIDTH;
        public const int PLAYER_HEIGHT = DOOR_HEIGHT;
        public const int WORM_WIDTH = 24;
        public const int WORM_HEIGHT = 12;
        public const int Width = 640;
        public const int Height = 480;
        public static readonly Rectangle ScreenRectangle = new Rectangle(0, 0, Width, Height);

        // The stacks and the buttons sit in the strip under the 12-row level. A stacked tile lies
        // STACK_PILE_OFFSET pixels above the one below it.
        public const int HORIZONTAL_STACK_X = BLOCK_SIZE;
        public const int VERTICAL_STACK_X = 3 * BLOCK_SIZE;
        public const int CLOCKWISE_STACK_X = 5 * BLOCK_SIZE;
        public const int COUNTER_CLOCKWISE_STACK_X = 7 * BLOCK_SIZE;
        private const int STACK_Y = Height - BLOCK_SIZE;
        private const int STACK_PILE_OFFSET = 4;
        private const int BUTTON_Y = Height - 44;
        private const int MUTE_BUTTON_X = Width - 136;
        private const int RESTART_BUTTON_X = Width - 92;
        private const int HELP_BUTTON_X = Width - 48;
        private const float BUTTON_PRESSED_SECONDS = 0.2f;
        private const int WALK_FRAMES = 4;

        public static MegaGrid MegaGrid;
        public static bool Mute = false;
        public static List<Transformation> HorizontalTransformationsStack = new List<Transformation>();
        public static List<Transformation> VerticalTransformationsStack = new List<Transformation>();
        public static List<Transformation> ClockwiseTransformationsStack = new List<Transformation>();
        public static List<Transformation> CounterClockwiseTransformationsStack = new List<Transformation>();
        public static List<Transformation> HorizontalTransformationsInPlay = new List<Transformation>();
        public static List<Transformation> VerticalTransformationsInPlay = new List<Transformation>();
        public static List<Transformation> ClockwiseTransformationsInPlay = new List<Transformation>();
        public static List<Transformation> CounterClockwiseTransformationsInPlay = new List<Transformation>();
        public static List<Transformation> WormTransformationsInPlay = new List<Transformation>();
        public static bool IsDraggingTransformation = false;
        public static Transformation GrabbedTransformation;

        // The player's stacks, in-play lists and stack positions, indexed by Transformation.Type.
        private static readonly List<Transformation>[] Stacks = { CounterClockwiseTransformationsStack, ClockwiseTransformationsStack, HorizontalTransformationsStack, VerticalTransformationsStack };
        private static readonly List<Transformation>[] TransformationsInPlay = { CounterClockwiseTransformationsInPlay, ClockwiseTransformationsInPlay, HorizontalTransformationsInPlay, VerticalTransformationsInPlay };
        private static readonly int[] StackXs = { COUNTER_CLOCKWISE_STACK_X, CLOCKWISE_STACK_X, HORIZONTAL_STACK_X, VERTICAL_STACK_X };

        public MegaGridLoader MegaGridLoader;
        public int CurrentLevel;
        public Player Player;
        public Player Worm;
        public MouseGesture MouseGesture = new MouseGesture();
        public Button MuteButton, RestartButton, HelpButton;
        public Music Music;
        public bool ShowHelp = false;

        private SpriteBatch spriteBatch;
        private Texture2D[] BlockTextures;
        private Texture2D[] PlayerTextures0, PlayerTextures90, PlayerTextures180, PlayerTextures270;
        private Texture2D[] WormTextures0, WormTextures90, WormTextures180, WormTextures270;
        private Texture2D[] SoundOnTextures, SoundOffTextures;
        private MouseState PreviousMouseState;

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);

            BlockTextures = new Texture2D[Enum.GetValues(typeof(Block.DrawTypes)).Length];
            foreach (Block.DrawTypes DrawType in Enum.GetValues(typeof(Block.DrawTypes)))
            {
                if (DrawType != Block.DrawTypes.Blank)
                    BlockTextures[(int)DrawType] = Content.Load<Texture2D>(DrawType.ToString());
            }
            PlayerTextures0 = LoadTextures("Player0", WALK_FRAMES);
            PlayerTextures90 = LoadTextures("Player90", WALK_FRAMES);
            PlayerTextures180 = LoadTextures("Player180", WALK_FRAMES);
            PlayerTextures270 = LoadTextures("Player270", WALK_FRAMES);
            WormTextures0 = LoadTextures("Worm0", WALK_FRAMES);
            WormTextures90 = LoadTextures("Worm90", WALK_FRAMES);
            WormTextures180 = LoadTextures("Worm180", WALK_FRAMES);
            WormTextures270 = LoadTextures("Worm270", WALK_FRAMES);

            // Each tile type has three textures: up, grabbed and the worm's drop.
            Transformation.HORIZONTAL_REFLECTION_TEXTURE = LoadTextures("HorizontalReflection", 3);
            Transformation.VERTICAL_REFLECTION_TEXTURE = LoadTextures("VerticalReflection", 3);
            Transformation.CLOCKWISE_ROTATION_TEXTURE = LoadTextures("ClockwiseRotation", 3);
            Transformation.COUNTER_CLOCKWISE_ROTATION_TEXTURE = LoadTextures("CounterClockwiseRotation", 3);
            Transformation.RADIAL_GRADIENT_GLOW = Content.Load<Texture2D>("RadialGradientGlow");
            Transformation.REFLECTION_TEXT_TEXTURE = Content.Load<Texture2D>("ReflectionText");
            Transformation.ROTATION_TEXT_TEXTURE = Content.Load<Texture2D>("RotationText");
            Transformation.TEXT_CENTER_X = Width / 2;
            Transformation.TEXT_CENTER_Y = Height / 2;
            Transformation.TEXT_MAX_WIDTH = Transformation.REFLECTION_TEXT_TEXTURE.Width;
            Transformation.TEXT_MAX_HEIGHT = Transformation.REFLECTION_TEXT_TEXTURE.Height;
            MegaGrid.HelpTextureLevel = Content.Load<Texture2D>("HelpLevel");

            Player.JUMP_SOUND = Content.Load<SoundEffect>("Jump");
            Transformation.ANIMATION_SOUND = Content.Load<SoundEffect>("Animation");
            Transformation.DROP_TRANSFORMATION_SOUND = Content.Load<SoundEffect>("DropTransformation");
            MouseGesture.REJECT_GESTURE_SOUND = Content.Load<SoundEffect>("RejectGesture");

            SoundOnTextures = LoadTextures("SoundOn", 3);
            SoundOffTextures = LoadTextures("SoundOff", 3);
            MuteButton = MakeButton(Mute ? SoundOffTextures : SoundOnTextures, MUTE_BUTTON_X);
            RestartButton = MakeButton(LoadTextures("Restart", 3), RESTART_BUTTON_X);
            HelpButton = MakeButton(LoadTextures("Help", 3), HELP_BUTTON_X);

            MegaGridLoader = new MegaGridLoader();
            StartLevel(0);

            Music = new Music(Content.Load<SoundEffect>("Music"));
            if (!Mute)
                Music.Play();
        }

        /// <summary>
        /// Loads Name_0 to Name_(Count-1).
        /// </summary>
        private Texture2D[] LoadTextures(string Name, int Count)
        {
            Texture2D[] Textures = new Texture2D[Count];
            for (int i = 0; i < Count; i++)
                Textures[i] = Content.Load<Texture2D>(Name + "_" + i);
            return Textures;
        }

        private Button MakeButton(Texture2D[] Textures, int X)
        {
            return new Button(Textures[0], Textures[1], Textures[2], new Rectangle(X, BUTTON_Y, BLOCK_SIZE, BLOCK_SIZE));
        }

        /// <summary>
        /// Empties the tiles in play, refills each stack with the level's count, and puts the
        /// figure (and the worm, where the level has one) at the start, walking.
        /// </summary>
        public void StartLevel(int Level)
        {
            CurrentLevel = Level;
            MegaGrid = MegaGridLoader.GetMegaGrid(Level);
            GrabbedTransformation = null;
            IsDraggingTransformation = false;
            foreach (List<Transformation> InPlay in TransformationsInPlay)
                InPlay.Clear();
            WormTransformationsInPlay.Clear();

            FillStack(Transformation.Type.HORIZONTAL_REFLECTION, MegaGrid.PlayerHorizontalCount);
            FillStack(Transformation.Type.VERTICAL_REFLECTION, MegaGrid.PlayerVerticalCount);
            FillStack(Transformation.Type.CLOCKWISE_ROTATION, MegaGrid.PlayerClockwiseCount);
            FillStack(Transformation.Type.COUNTER_CLOCKWISE_ROTATION, MegaGrid.PlayerCounterClockwiseCount);

            Vector2 Start = MegaGrid.GetPlayerStartPosition();
            Player = new Player((int)Start.X, (int)Start.Y, PLAYER_WIDTH, PLAYER_HEIGHT, PlayerTextures0, PlayerTextures90, PlayerTextures180, PlayerTextures270);
            // A copy, so that the figure's turns never change the level's door.
            Player.TransformationMatrix = MegaGrid.GetPlayerMatrix().Copy();
            Player.Vx = Player.WALK_VELOCITY;

            Worm = null;
            if (MegaGrid.HasWorm)
                ResetWorm();
        }

        private void FillStack(Transformation.Type Type, int Count)
        {
            List<Transformation> Stack = Stacks[(int)Type];
            Stack.Clear();
            for (int i = 0; i < Count; i++)
                AddToStack(Stack, new Transformation(Type, 0, 0, BLOCK_SIZE, BLOCK_SIZE, BLOCK_SIZE), StackXs[(int)Type]);
        }

        /// <summary>
        /// Puts a new worm at its start cell, facing as the cell says, as a child of the figure so
        /// that it takes the figure's transformations.
        /// </summary>
        private void ResetWorm()
        {
            Player.PlayerChildren.Remove(Worm);
            Vector2 Start = MegaGrid.GetWormStartPosition();
            Worm = new Player((int)Start.X, (int)Start.Y, WORM_WIDTH, WORM_HEIGHT, WormTextures0, WormTextures90, WormTextures180, WormTextures270);
            Worm.TransformationMatrix = MegaGrid.Grid[MegaGrid.WormStartRow, MegaGrid.WormStartColumn].TransformationMatrix.Copy();
            Worm.AffectedByTransformations = false;
            Worm.Vx = Worm.WALK_VELOCITY;
            Worm.PlayerParent = Player;
            Player.PlayerChildren.Add(Worm);
        }

        public static List<Transformation> MakeUnionTransformationsInPlay()
        {
            List<Transformation> Union = new List<Transformation>();
            foreach (List<Transformation> InPlay in TransformationsInPlay)
                Union.AddRange(InPlay);
            Union.AddRange(WormTransformationsInPlay);
            return Union;
        }

        /// <summary>
        /// Puts the tile on top of the stack, at X, piled in the strip under the level.
        /// </summary>
        public static void AddToStack(List<Transformation> Stack, Transformation t, int X)
        {
            t.CurrentStatus = Transformation.Status.IN_STACK;
            t.IsGrabbed = false;
            t.X = X;
            t.Y = STACK_Y - STACK_PILE_OFFSET * Stack.Count;
            Stack.Add(t);
        }

        /// <summary>
        /// Lets go of the grabbed tile: it stays in play where it lies while its centre is inside
        /// the playable area, else it goes back on its stack.
        /// </summary>
        public static void ReleaseTransformation()
        {
            Transformation t = GrabbedTransformation;
            t.IsGrabbed = false;
            GrabbedTransformation = null;
            IsDraggingTransformation = false;
            if (MegaGrid.MegaGridBounds.Contains((int)(t.X + t.Width / 2), (int)(t.Y + t.Height / 2)))
            {
                PutInPlay(t);
            }
            else
            {
                TransformationsInPlay[(int)t.TransformationType].Remove(t);
                AddToStack(Stacks[(int)t.TransformationType], t, StackXs[(int)t.TransformationType]);
            }
        }

        /// <summary>
        /// Marks a tile that is already in its in-play list as dropped there, with the drop sound.
        /// A grabbed tile is held in that list while it is dragged.
        /// </summary>
        private static void PutInPlay(Transformation t)
        {
            t.CurrentStatus = Transformation.Status.IN_PLAY;
            if (!Mute)
                Transformation.DROP_TRANSFORMATION_SOUND.Play();
        }

        private static void CenterOn(Transformation t, float X, float Y)
        {
            t.X = X - t.Width / 2;
            t.Y = Y - t.Height / 2;
        }

        /// <summary>
        /// A gesture puts the top tile of the type's stack in play, centred on the gesture, when
        /// the centre lies inside the playable area.
        /// </summary>
        private void PutInPlayFromStack(Transformation.Type Type, MouseGesture.Gesture Gesture)
        {
            List<Transformation> Stack = Stacks[(int)Type];
            if (Stack.Count == 0 || !MegaGrid.MegaGridBounds.Contains((int)Gesture.CenterX, (int)Gesture.CenterY))
                return;
            Transformation t = Stack[Stack.Count - 1];
            Stack.RemoveAt(Stack.Count - 1);
            CenterOn(t, Gesture.CenterX, Gesture.CenterY);
            TransformationsInPlay[(int)Type].Add(t);
            PutInPlay(t);
        }

        /// <summary>
        /// Grabs the player's tile in play, or the top tile of a stack, under the point. A tile
        /// taken from its stack is held in its in-play list while it is dragged.
        /// </summary>
        private void GrabTransformationAt(int X, int Y)
        {
            for (int i = 0; i < Stacks.Length; i++)
            {
                List<Transformation> Stack = Stacks[i];
                Transformation Grabbed = TransformationsInPlay[i].Find(t => Hit(t, X, Y));
                if (Grabbed == null && Stack.Count > 0 && Hit(Stack[Stack.Count - 1], X, Y))
                {
                    Grabbed = Stack[Stack.Count - 1];
                    Stack.RemoveAt(Stack.Count - 1);
                    TransformationsInPlay[i].Add(Grabbed);
                }
                if (Grabbed != null)
                {
                    Grabbed.IsGrabbed = true;
                    GrabbedTransformation = Grabbed;
                    IsDraggingTransformation = true;
                    return;
                }
            }
        }

        private static bool Hit(Transformation t, int X, int Y)
        {
            return new Rectangle((int)t.X, (int)t.Y, t.Width, t.Height).Contains(X, Y);
        }

        /// <summary>
        /// HOVER while the mouse is over the button, DOWN while it is pressed over it, and
        /// JUST_RELEASED on the frame it is released over it, with the pressed art kept a moment.
        /// </summary>
        private void UpdateButton(Button b, MouseState MouseState, float SecondsElapsed)
        {
            b.timer -= SecondsElapsed;
            bool Over = b.hit(MouseState.X, MouseState.Y);
            if (Over && MouseState.LeftButton == ButtonState.Pressed)
            {
                b.CurrentState = Button.State.DOWN;
            }
            else if (Over && b.CurrentState == Button.State.DOWN)
            {
                b.CurrentState = Button.State.JUST_RELEASED;
                b.timer = BUTTON_PRESSED_SECONDS;
            }
            else
            {
                b.CurrentState = Over ? Button.State.HOVER : Button.State.UP;
            }
        }

        private void ToggleMute()
        {
            Mute = !Mute;
            Texture2D[] Textures = Mute ? SoundOffTextures : SoundOnTextures;
            MuteButton.SetTextures(Textures[0], Textures[1], Textures[2]);
            if (Mute)
                Music.Pause();
            else
                Music.Play();
        }

        protected override void Update(GameTime gameTime)
        {
            float SecondsElapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;
            MouseState MouseState = Mouse.GetState();
            bool Pressed = MouseState.LeftButton == ButtonState.Pressed;

            bool OverButton = false;
            foreach (Button b in new Button[] { MuteButton, RestartButton, HelpButton })
            {
                UpdateButton(b, MouseState, SecondsElapsed);
                OverButton |= b.hit(MouseState.X, MouseState.Y);
            }
            if (MuteButton.CurrentState == Button.State.JUST_RELEASED)
                ToggleMute();
            if (RestartButton.CurrentState == Button.State.JUST_RELEASED)
                StartLevel(CurrentLevel);
            if (HelpButton.CurrentState == Button.State.JUST_RELEASED)
                ShowHelp = !ShowHelp;

            if (Pressed && PreviousMouseState.LeftButton != ButtonState.Pressed && !OverButton)
                GrabTransformationAt(MouseState.X, MouseState.Y);
            MouseGesture.Update(MouseState, gameTime, IsDraggingTransformation || OverButton);
            if (GrabbedTransformation != null && !Pressed)
                ReleaseTransformation();
            else if (IsDraggingTransformation)
                CenterOn(GrabbedTransformation, MouseState.X, MouseState.Y);
            PreviousMouseState = MouseState;

            bool Jump = false;
            switch (MouseGesture.GestureQueue.GestureType)
            {
                case MouseGesture.Gesture.Type.Click:
                    Jump = true;
                    break;
                case MouseGesture.Gesture.Type.HorizontalLine:
                    PutInPlayFromStack(Transformation.Type.HORIZONTAL_REFLECTION, MouseGesture.GestureQueue);
                    break;
                case MouseGesture.Gesture.Type.VerticalLine:
                    PutInPlayFromStack(Transformation.Type.VERTICAL_REFLECTION, MouseGesture.GestureQueue);
                    break;
                case MouseGesture.Gesture.Type.ClockWiseCircle:
                    PutInPlayFromStack(Transformation.Type.CLOCKWISE_ROTATION, MouseGesture.GestureQueue);
                    break;
                case MouseGesture.Gesture.Type.CounterClockWiseCircle:
                    PutInPlayFromStack(Transformation.Type.COUNTER_CLOCKWISE_ROTATION, MouseGesture.GestureQueue);
                    break;
            }
            MouseGesture.GestureQueue = new MouseGesture.Gesture(MouseGesture.Gesture.Type.None);

            Player.Update(gameTime, Jump);
            if (Worm != null)
                Worm.Update(gameTime, false);
            foreach (Transformation t in MakeUnionTransformationsInPlay())
                t.Update(gameTime);

            Block Door;
            if (MegaGrid.RectOverlapsADoor(Player.CurrentRectangle, out Door))
            {
                int Next = CurrentLevel + Door.DoorPointer;
                StartLevel(Next < MegaGridLoader.ListOfMegaGrids.Count ? Next : 0);
                if (!Mute)
                    Music.PlayFromBeginning();
            }
            // Leaving the screen is leaving the level: level 9 starts the figure, and has its exit,
            // in the border cells outside MegaGridBounds.
            else if (!MegaGrid.Intersects(Player.CurrentRectangle, ScreenRectangle))
            {
                StartLevel(CurrentLevel);
            }
            else if (Worm != null && MegaGrid.WormResetable && !MegaGrid.Intersects(Worm.CurrentRectangle, ScreenRectangle))
            {
                ResetWorm();
            }
        }

        protected override void Draw(GameTime gameTime)
        {
            spriteBatch.Begin();
            foreach (Block B in MegaGrid.Grid)
            {
                if (B.DrawType != Block.DrawTypes.Blank)
                    spriteBatch.Draw(BlockTextures[(int)B.DrawType], B.DrawRect, Color.White);
            }
            foreach (List<Transformation> Stack in Stacks)
            {
                foreach (Transformation t in Stack)
                    t.Draw(spriteBatch);
            }
            foreach (Transformation t in MakeUnionTransformationsInPlay())
                t.Draw(spriteBatch);
            if (Worm != null)
                Worm.Draw(spriteBatch);
            Player.Draw(spriteBatch);
            if (ShowHelp)
                spriteBatch.Draw(MegaGrid.HelpTextureLevel, new Rectangle(0, 0, Width, MegaGrid.rows * BLOCK_SIZE), Color.White);
            MuteButton.Draw(spriteBatch);
            RestartButton.Draw(spriteBatch);
            HelpButton.Draw(spriteBatch);
            spriteBatch.End();
        }
    }
}
