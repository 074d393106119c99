// Stand-in for Windows Phone 7.1's pages and frame (Microsoft.Phone.Controls), and for the DatePicker and TimePicker
// of the Silverlight for Windows Phone Toolkit (package SilverlightToolkitWP), written from the app's calls.
using System;
using System.Windows;
using System.Windows.Navigation;

namespace Microsoft.Phone.Controls
{
    public class PhoneApplicationPage : FrameworkElement
    {
        public NavigationService NavigationService { get; internal set; }

        public NavigationContext NavigationContext { get; internal set; }

        protected virtual void OnNavigatedTo(NavigationEventArgs e)
        {
        }

        internal void NavigatedTo(NavigationEventArgs e)
        {
            OnNavigatedTo(e);
        }
    }

    public class PhoneApplicationFrame : FrameworkElement
    {
        public PhoneApplicationFrame()
        {
            Current = this;
            NavigationService = new NavigationService(this);
        }

        // The frame that the app created last: the one that the phone navigates.
        internal static PhoneApplicationFrame Current { get; private set; }

        internal NavigationService NavigationService { get; private set; }

        public event EventHandler<NavigationEventArgs> Navigated;

        public event EventHandler<NavigationFailedEventArgs> NavigationFailed;

        internal void OnNavigated(NavigationEventArgs e)
        {
            Navigated?.Invoke(this, e);
        }

        internal void OnNavigationFailed(NavigationFailedEventArgs e)
        {
            NavigationFailed?.Invoke(this, e);
        }
    }

    public class DatePicker : FrameworkElement
    {
        public DateTime? Value { get; set; } = DateTime.Now;
    }

    public class TimePicker : FrameworkElement
    {
        public DateTime? Value { get; set; } = DateTime.Now;
    }
}
