// Stand-in for the page around the plug-in and for Silverlight's dispatcher. There is no
// browser here: a script that the application hands to the page is written to the host's error
// output, and work queued on the dispatcher runs when the host calls RunQueued after a frame.
using System.Collections.Generic;

namespace System.Windows.Browser
{
    public class HtmlWindow
    {
        public object Eval(string code)
        {
            Console.Error.WriteLine(code);
            return null;
        }
    }

    public static class HtmlPage
    {
        public static HtmlWindow Window { get; } = new HtmlWindow();
    }
}

namespace System.Windows.Threading
{
    public class Dispatcher
    {
        private readonly Queue<Action> Queued = new Queue<Action>();

        public void BeginInvoke(Action a)
        {
            Queued.Enqueue(a);
        }

        public void RunQueued()
        {
            while (Queued.Count > 0)
                Queued.Dequeue()();
        }
    }
}
