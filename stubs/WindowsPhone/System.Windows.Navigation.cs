// Stand-in for Windows Phone 7.1's navigation (System.Windows.Navigation), written from the app's calls: the frame's
// back stack of pages, each found by its XAML path and given the query string of its URI.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.Phone.Controls;
using WindowsPhone;

namespace System.Windows.Navigation
{
    public sealed class NavigationService
    {
        private readonly PhoneApplicationFrame frame;
        private readonly Stack<PhoneApplicationPage> backStack = new Stack<PhoneApplicationPage>();

        internal NavigationService(PhoneApplicationFrame frame)
        {
            this.frame = frame;
        }

        internal PhoneApplicationPage CurrentPage { get; private set; }

        public bool CanGoBack
        {
            get { return backStack.Count > 0; }
        }

        public bool Navigate(Uri source)
        {
            string[] parts = source.OriginalString.Split('?');
            Assembly assembly = Application.Current.GetType().Assembly;
            PhoneApplicationPage page;
            try
            {
                string className = (string)Xaml.Read(assembly, parts[0]).Attribute(Xaml.X + "Class");
                page = (PhoneApplicationPage)Activator.CreateInstance(assembly.GetType(className, true));
            }
            catch (InvalidOperationException)
            {
                NavigationFailedEventArgs failed = new NavigationFailedEventArgs();
                frame.OnNavigationFailed(failed);
                if (failed.Handled)
                {
                    return false;
                }
                throw;
            }

            page.NavigationService = this;
            page.NavigationContext = new NavigationContext
            {
                QueryString = (parts.Length > 1 ? parts[1].Split('&') : new string[0])
                    .Select(pair => pair.Split('='))
                    .ToDictionary(pair => Uri.UnescapeDataString(pair[0]), pair => Uri.UnescapeDataString(pair.Length > 1 ? pair[1] : string.Empty))
            };
            // No OnNavigatedFrom or Navigating is raised for the page being left, as the phone
            // would raise.
            if (CurrentPage != null)
            {
                backStack.Push(CurrentPage);
            }
            // The page is built and shown before Navigate returns; on the phone navigation is
            // asynchronous and the new page arrives after the calling code has finished.
            Show(page, NavigationMode.New);
            return true;
        }

        public void GoBack()
        {
            if (backStack.Count == 0)
            {
                throw new InvalidOperationException("No entries in back stack");
            }
            Show(backStack.Pop(), NavigationMode.Back);
        }

        // Raised again each time the phone comes back to a page, as on the phone.
        private void Show(PhoneApplicationPage page, NavigationMode mode)
        {
            CurrentPage = page;
            NavigationEventArgs e = new NavigationEventArgs { NavigationMode = mode };
            frame.OnNavigated(e);
            page.NavigatedTo(e);
            page.OnLoaded();
        }
    }

    public sealed class NavigationContext
    {
        public IDictionary<string, string> QueryString { get; internal set; }
    }

    public class NavigationEventArgs : EventArgs
    {
        public NavigationMode NavigationMode { get; internal set; }
    }

    public enum NavigationMode
    {
        New,
        Back
    }

    public class NavigationFailedEventArgs : EventArgs
    {
        public bool Handled { get; set; }
    }
}
