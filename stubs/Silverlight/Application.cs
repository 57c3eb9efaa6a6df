// Stand-in for Silverlight's Application, its event arguments and the component loader that
// Silverlight's XAML compiler calls from InitializeComponent. The host program raises the events
// that the browser plug-in would raise.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using System.Windows.Controls;

namespace System.Windows
{
    public class StartupEventArgs : EventArgs
    {
        public StartupEventArgs(IDictionary<string, string> InitParams)
        {
            this.InitParams = InitParams;
        }

        public IDictionary<string, string> InitParams { get; private set; }
    }

    public class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
        public ApplicationUnhandledExceptionEventArgs(Exception ExceptionObject, bool Handled)
        {
            this.ExceptionObject = ExceptionObject;
            this.Handled = Handled;
        }

        public Exception ExceptionObject { get; set; }
        public bool Handled { get; set; }
    }

    public class ResourceDictionary : Dictionary<object, object>
    {
    }

    public class Application
    {
        private static readonly XNamespace XamlNamespace = "http://schemas.microsoft.com/winfx/2006/xaml";
        private const string ClrNamespacePrefix = "clr-namespace:";

        public event EventHandler<StartupEventArgs> Startup;
        public event EventHandler Exit;
        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        public ResourceDictionary Resources { get; } = new ResourceDictionary();
        public UIElement RootVisual { get; set; }

        /// <summary>
        /// Raised by the host once the application object exists, with the page's init params.
        /// </summary>
        public void RaiseStartup(IDictionary<string, string> InitParams)
        {
            Startup?.Invoke(this, new StartupEventArgs(InitParams));
        }

        public void RaiseExit()
        {
            Exit?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Hands an exception that escaped a frame to the application's handlers and tells whether
        /// one of them marked it handled.
        /// </summary>
        public bool RaiseUnhandledException(Exception e)
        {
            ApplicationUnhandledExceptionEventArgs Args = new ApplicationUnhandledExceptionEventArgs(e, false);
            UnhandledException?.Invoke(this, Args);
            return Args.Handled;
        }

        /// <summary>
        /// Reads the XAML embedded under the URI's path in the assembly it names
        /// ("/Assembly;component/Page.xaml") and builds the elements under the root into the
        /// component, registering each x:Name in the component's name scope. Property elements
        /// (such as Application.Resources) are not read.
        /// </summary>
        public static void LoadComponent(object component, Uri resourceLocator)
        {
            string[] Parts = resourceLocator.OriginalString.TrimStart('/').Split(";component/");
            Assembly ComponentAssembly = Assembly.Load(new AssemblyName(Parts[0]));
            using Stream Xaml = ComponentAssembly.GetManifestResourceStream(Parts[1])
                ?? throw new IOException("No embedded XAML " + resourceLocator.OriginalString);
            XElement Root = XElement.Load(Xaml);
            foreach (XElement Child in Root.Elements().Where(e => !e.Name.LocalName.Contains('.')))
            {
                AddChild(component, Build(Child, ComponentAssembly, component as FrameworkElement));
            }
        }

        private static UIElement Build(XElement Element, Assembly ComponentAssembly, FrameworkElement Scope)
        {
            UIElement Built = (UIElement)Activator.CreateInstance(ResolveType(Element.Name, ComponentAssembly));
            string Name = (string)Element.Attribute(XamlNamespace + "Name");
            if (Name != null)
                Scope.RegisterName(Name, Built);
            foreach (XElement Child in Element.Elements().Where(e => !e.Name.LocalName.Contains('.')))
            {
                AddChild(Built, Build(Child, ComponentAssembly, Scope));
            }
            return Built;
        }

        /// <summary>
        /// "clr-namespace:N" names a type in the component's assembly ("clr-namespace:N;assembly=A"
        /// in assembly A); any other namespace is Silverlight's own controls.
        /// </summary>
        private static Type ResolveType(XName Name, Assembly ComponentAssembly)
        {
            if (!Name.NamespaceName.StartsWith(ClrNamespacePrefix))
                return typeof(Grid).Assembly.GetType("System.Windows.Controls." + Name.LocalName, true);
            string[] Parts = Name.NamespaceName.Substring(ClrNamespacePrefix.Length).Split(";assembly=");
            Assembly TypeAssembly = Parts.Length > 1 ? Assembly.Load(new AssemblyName(Parts[1])) : ComponentAssembly;
            return TypeAssembly.GetType(Parts[0] + "." + Name.LocalName, true);
        }

        private static void AddChild(object Parent, UIElement Child)
        {
            if (Parent is UserControl Control)
                Control.Content = Child;
            else if (Parent is Panel Container)
                Container.Children.Add(Child);
            else
                throw new InvalidOperationException(Parent.GetType().Name + " cannot hold " + Child.GetType().Name);
        }
    }

    public class Deployment
    {
        public static Deployment Current { get; } = new Deployment();

        public System.Windows.Threading.Dispatcher Dispatcher { get; } = new System.Windows.Threading.Dispatcher();
    }
}
