// Stand-in for Silverlight's element tree: elements, controls, panels and cursors, as far as
// src/ and the component loader use them. Nothing is laid out or rendered.
using System.Collections.Generic;
using System.Windows.Input;

namespace System.Windows
{
    public class UIElement
    {
    }

    public class FrameworkElement : UIElement
    {
        private readonly Dictionary<string, object> Names = new Dictionary<string, object>();

        public Cursor Cursor { get; set; }

        public void RegisterName(string name, object scopedElement)
        {
            Names.Add(name, scopedElement);
        }

        /// <summary>
        /// Finds an element that the XAML of this element's component named with x:Name.
        /// </summary>
        public object FindName(string name)
        {
            return Names.TryGetValue(name, out object Found) ? Found : null;
        }
    }
}

namespace System.Windows.Controls
{
    public class Control : FrameworkElement
    {
    }

    public class UserControl : Control
    {
        public UIElement Content { get; set; }
    }

    public class Panel : FrameworkElement
    {
        public List<UIElement> Children { get; } = new List<UIElement>();
    }

    public class Grid : Panel
    {
    }
}

namespace System.Windows.Input
{
    public class Cursor
    {
        private readonly string Name;

        internal Cursor(string Name)
        {
            this.Name = Name;
        }

        public override string ToString()
        {
            return Name;
        }
    }

    public static class Cursors
    {
        public static Cursor Eraser { get; } = new Cursor("Eraser");
    }
}
