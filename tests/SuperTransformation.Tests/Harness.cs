using System.Linq;
using Host;
using SilverArcade.SilverSprite.Audio;
using SuperTransformation;
using Xunit;

// Game2D's state is static: the tests that tick it run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SuperTransformation.Tests
{
    /// <summary>
    /// Starts App as the host starts it, and drives the mouse and the frames as the host does.
    /// </summary>
    internal static class Harness
    {
        public static PluginHost Start(string InitParams = "")
        {
            Game2D.Mute = false;
            PluginHost Host = new PluginHost(new App(), InitParams);
            Host.Frame();
            SoundEffect.Log.Clear();
            return Host;
        }

        public static Game2D Game(this PluginHost Host)
        {
            return (Game2D)Host.Game;
        }

        public static void Frames(this PluginHost Host, int Count)
        {
            for (int i = 0; i < Count; i++)
                Host.Frame();
        }

        /// <summary>
        /// Presses at the first point, moves through the others a frame each, and releases at the
        /// last.
        /// </summary>
        public static void Stroke(this PluginHost Host, params (int X, int Y)[] Points)
        {
            Host.Move(Points[0].X, Points[0].Y);
            Host.Press(true);
            Host.Frame();
            foreach (var (X, Y) in Points.Skip(1))
            {
                Host.Move(X, Y);
                Host.Frame();
            }
            Host.Press(false);
            Host.Frame();
        }

        public static void Click(this PluginHost Host, int X, int Y)
        {
            Host.Stroke((X, Y));
        }

        public static string[] Drawn(this PluginHost Host)
        {
            return Host.Game.GraphicsDevice.Frame.Select(d => d.Texture).ToArray();
        }
    }
}
