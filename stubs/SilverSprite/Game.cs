// Stand-in for SilverSprite's game loop, content loading and input. There is no screen, sound
// device or mouse here: the host calls Tick once a frame and sets the mouse through SetState.
using System;
using System.IO;
using SilverArcade.SilverSprite.Audio;
using SilverArcade.SilverSprite.Graphics;
using SilverArcade.SilverSprite.Input;

namespace SilverArcade.SilverSprite
{
    public class GameTime
    {
        public GameTime(TimeSpan TotalGameTime, TimeSpan ElapsedGameTime)
        {
            this.TotalGameTime = TotalGameTime;
            this.ElapsedGameTime = ElapsedGameTime;
        }

        public TimeSpan TotalGameTime { get; private set; }
        public TimeSpan ElapsedGameTime { get; private set; }
    }

    /// <summary>
    /// Loads Content/NAME.png as a Texture2D and Content/NAME.wav as a SoundEffect from the folder
    /// that holds the game's assembly.
    /// </summary>
    public class ContentManager
    {
        private readonly string Folder;

        public ContentManager(string Folder)
        {
            this.Folder = Folder;
        }

        public T Load<T>(string assetName)
        {
            string Path = System.IO.Path.Combine(Folder, "Content", assetName);
            if (typeof(T) == typeof(Texture2D))
                return (T)(object)Texture2D.FromFile(assetName, Path + ".png");
            if (typeof(T) == typeof(SoundEffect))
                return (T)(object)SoundEffect.FromFile(assetName, Path + ".wav");
            throw new NotSupportedException("No loader for " + typeof(T).Name);
        }
    }

    public class Game : System.Windows.Controls.Control
    {
        private bool Started;
        private TimeSpan Total = TimeSpan.Zero;

        public Game()
        {
            Content = new ContentManager(Path.GetDirectoryName(GetType().Assembly.Location));
        }

        public ContentManager Content { get; private set; }
        public GraphicsDevice GraphicsDevice { get; } = new GraphicsDevice();

        protected virtual void Initialize() { }
        protected virtual void LoadContent() { }
        protected virtual void Update(GameTime gameTime) { }
        protected virtual void Draw(GameTime gameTime) { }

        /// <summary>
        /// Runs one frame of the given length: the first one starts the game (Initialize, then
        /// LoadContent), then Update and Draw. The frame's draws replace the last frame's.
        /// </summary>
        public void Tick(TimeSpan Elapsed)
        {
            if (!Started)
            {
                Started = true;
                Initialize();
                LoadContent();
            }
            Total += Elapsed;
            GameTime Time = new GameTime(Total, Elapsed);
            Update(Time);
            GraphicsDevice.Frame.Clear();
            Draw(Time);
        }
    }

    public static class Keyboard
    {
    }

    public static class Mouse
    {
        private static MouseState State;

        public static MouseState GetState()
        {
            return State;
        }

        public static void SetState(MouseState NewState)
        {
            State = NewState;
        }
    }
}

namespace SilverArcade.SilverSprite.Input
{
    public enum ButtonState { Released, Pressed }

    public struct MouseState
    {
        public MouseState(int X, int Y, ButtonState LeftButton)
        {
            this.X = X;
            this.Y = Y;
            this.LeftButton = LeftButton;
        }

        public int X { get; private set; }
        public int Y { get; private set; }
        public ButtonState LeftButton { get; private set; }
    }
}

namespace SilverArcade.SilverSprite.AI
{
    // SilverSprite's AI namespace, which src/ imports but takes nothing from.
    internal static class Namespace { }
}
