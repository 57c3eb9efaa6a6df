/*
 * Checks that App starts through PluginHost as the Silverlight plug-in would start it. The first
 * test covers the page, its game, its cursor and the init params copied into the resources. The
 * second covers an exception thrown in a frame, which reaches the page as a script error.
 */
using System;
using System.IO;
using System.Windows.Input;
using Host;
using Xunit;

namespace SuperTransformation.Tests
{
    public class AppTests
    {
        [Fact]
        public void StartShowsThePageWithItsGameAndKeepsEachInitParam()
        {
            App App = new App();
            // The init params arrive as one comma-separated string, and the asserts below show
            // that the space before player is dropped from its key.
            PluginHost Host = new PluginHost(App, "level=3, player=ann");

            Page Page = Assert.IsType<Page>(App.RootVisual);
            Assert.Same(Host.Game, Page.Game1);
            Assert.Contains(Page.Game1, Page.LayoutRoot.Children);
            Assert.Same(Cursors.Eraser, Page.Cursor);
            Assert.Equal("3", App.Resources["level"]);
            Assert.Equal("ann", App.Resources["player"]);
        }

        [Fact]
        public void AnExceptionInAFrameIsHandledAndReachesThePageAsAScriptError()
        {
            PluginHost Host = Harness.Start();
            // A tile of no known type cannot be drawn: GetTexture divides by zero.
            Game2D.HorizontalTransformationsInPlay.Add(new Transformation((Transformation.Type)9, 500, 100, 32, 32, 32));
            // In the stubs, HtmlWindow.Eval writes its script to Console.Error, so the error
            // output is swapped for a StringWriter here and restored in finally even when Frame
            // throws.
            TextWriter Error = Console.Error;
            StringWriter Page = new StringWriter();
            Console.SetError(Page);
            try
            {
                Host.Frame();
            }
            finally
            {
                Console.SetError(Error);
            }

            // Only the start of the script is checked, up to the exception's message.
            Assert.StartsWith("throw new Error(\"Unhandled Error in Silverlight 2 Application Attempted to divide by zero.", Page.ToString());
        }
    }
}
