// Stand-in for Windows Phone 7.1's Silverlight (System.Windows), written from the app's calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Interop;
using WindowsPhone;

namespace System.Windows
{
    public class Application
    {
        public Application()
        {
            Current = this;
        }

        public static Application Current { get; private set; }

        public SilverlightHost Host { get; } = new SilverlightHost();

        public UIElement RootVisual { get; set; }

        public IList ApplicationLifetimeObjects { get; } = new List<object>();

        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        public static void LoadComponent(object component, Uri resourceLocator)
        {
            Xaml.Fill(component, Xaml.Read(component.GetType().Assembly, resourceLocator.OriginalString), component);
        }

        internal bool OnUnhandledException()
        {
            // These args carry no ExceptionObject, unlike Silverlight's, so a handler cannot tell
            // what was thrown.
            ApplicationUnhandledExceptionEventArgs e = new ApplicationUnhandledExceptionEventArgs();
            UnhandledException?.Invoke(this, e);
            return e.Handled;
        }
    }

    public class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
        public bool Handled { get; set; }
    }

    public class RoutedEventArgs : EventArgs
    {
    }

    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

    public static class MessageBox
    {
        /// <summary>
        /// Prints and returns at once; the phone's MessageBox blocks until the user dismisses it.
        /// </summary>
        public static void Show(string messageBoxText)
        {
            TextModePhone.Out.WriteLine("[message] " + messageBoxText);
        }
    }

    public enum Visibility
    {
        Visible,
        Collapsed
    }

    public class UIElement
    {
        internal UIElement Parent;
        internal readonly List<UIElement> Elements = new List<UIElement>();

        public Visibility Visibility { get; set; }

        internal IEnumerable<UIElement> Descendants()
        {
            return Elements.SelectMany(element => new UIElement[] { element }.Concat(element.Descendants()));
        }
    }

    public class FrameworkElement : UIElement
    {
        public string Name { get; set; }

        public event RoutedEventHandler Loaded;

        public object FindName(string name)
        {
            return Descendants().OfType<FrameworkElement>().FirstOrDefault(element => element.Name == name);
        }

        internal void OnLoaded()
        {
            Loaded?.Invoke(this, new RoutedEventArgs());
        }
    }
}

namespace System.Windows.Interop
{
    public class SilverlightHost
    {
        public Settings Settings { get; } = new Settings();
    }

    public class Settings
    {
        public bool EnableFrameRateCounter { get; set; }
    }
}

// Namespaces that the app names in `using` but uses nothing of.
namespace System.Windows.Ink
{
    internal static class NamespaceStandIn
    {
    }
}

namespace System.Windows.Media.Animation
{
    internal static class NamespaceStandIn
    {
    }
}

namespace System.Windows.Documents
{
    internal static class NamespaceStandIn
    {
    }
}
