// Stand-in for the browser plug-in: it starts the application with the page's init params,
// finds the game in the root visual, feeds it frames of 1/60 s and the mouse, hands exceptions
// from a frame to the application and runs the dispatcher's queued work after each frame.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using SilverArcade.SilverSprite;
using SilverArcade.SilverSprite.Audio;
using SilverArcade.SilverSprite.Input;

namespace Host
{
    public class PluginHost
    {
        public static readonly TimeSpan FrameTime = TimeSpan.FromSeconds(1 / 60.0);

        public readonly Application App;
        public readonly Game Game;
        private int MouseX, MouseY;
        private ButtonState MouseButton = ButtonState.Released;

        /// <summary>
        /// Starts the application as a page would: InitParams is "key=value,key=value".
        /// </summary>
        public PluginHost(Application App, string InitParams)
        {
            this.App = App;
            Dictionary<string, string> Params = new Dictionary<string, string>();
            foreach (string Pair in InitParams.Split(',', StringSplitOptions.RemoveEmptyEntries))
            {
                string[] KeyValue = Pair.Split('=', 2);
                Params[KeyValue[0].Trim()] = KeyValue.Length > 1 ? KeyValue[1].Trim() : "";
            }
            App.RaiseStartup(Params);
            Game = FindGame(App.RootVisual) ?? throw new InvalidOperationException("The root visual holds no game");
            Mouse.SetState(new MouseState(MouseX, MouseY, MouseButton));
        }

        private static Game FindGame(UIElement Element)
        {
            switch (Element)
            {
                case Game Found: return Found;
                case UserControl Control: return FindGame(Control.Content);
                case Panel Container: return Container.Children.Select(FindGame).FirstOrDefault(g => g != null);
                default: return null;
            }
        }

        public void Move(int X, int Y)
        {
            MouseX = X;
            MouseY = Y;
            Mouse.SetState(new MouseState(MouseX, MouseY, MouseButton));
        }

        public void Press(bool Down)
        {
            MouseButton = Down ? ButtonState.Pressed : ButtonState.Released;
            Mouse.SetState(new MouseState(MouseX, MouseY, MouseButton));
        }

        /// <summary>
        /// Runs one frame. An exception from it goes to the application; it is thrown on only when
        /// no handler marks it handled. The dispatcher's queued work runs after the frame.
        /// </summary>
        public void Frame()
        {
            try
            {
                Game.Tick(FrameTime);
            }
            catch (Exception e) when (App.RaiseUnhandledException(e))
            {
            }
            Deployment.Current.Dispatcher.RunQueued();
        }

        public void Show(TextWriter Output)
        {
            foreach (var Draw in Game.GraphicsDevice.Frame)
                Output.WriteLine(Draw);
            foreach (string Sound in SoundEffect.Log)
                Output.WriteLine("sound " + Sound);
            SoundEffect.Log.Clear();
        }

        /// <summary>
        /// Runs a script of "move X Y", "down", "up", "frames N" and "show" lines, then raises Exit.
        /// </summary>
        public void Run(TextReader Script, TextWriter Output)
        {
            string Line;
            while ((Line = Script.ReadLine()) != null)
            {
                string[] Words = Line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (Words.Length == 0)
                    continue;
                switch (Words[0])
                {
                    case "move": Move(int.Parse(Words[1]), int.Parse(Words[2])); break;
                    case "down": Press(true); break;
                    case "up": Press(false); break;
                    case "frames":
                        for (int i = int.Parse(Words[1]); i > 0; i--)
                            Frame();
                        break;
                    case "show": Show(Output); break;
                    default: throw new FormatException("Unknown command: " + Line);
                }
            }
            App.RaiseExit();
        }

        public static int Main(string[] args)
        {
            try
            {
                new PluginHost(new SuperTransformation.App(), args.Length > 0 ? args[0] : "").Run(Console.In, Console.Out);
                return 0;
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
                return 1;
            }
        }
    }
}
