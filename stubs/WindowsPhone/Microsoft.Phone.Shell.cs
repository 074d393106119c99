// Stand-in for Windows Phone 7.1's application service and Start tiles (Microsoft.Phone.Shell), written from the
// app's calls. The secondary tiles live for the run of the text-mode phone, across launches of the app.
using System;
using System.Collections.Generic;

namespace Microsoft.Phone.Shell
{
    public class PhoneApplicationService
    {
        public PhoneApplicationService()
        {
            Current = this;
        }

        public static PhoneApplicationService Current { get; private set; }

        public IdleDetectionMode UserIdleDetectionMode { get; set; }

        public event EventHandler<LaunchingEventArgs> Launching;

        public event EventHandler<ClosingEventArgs> Closing;

        // Raised on the phone when the app goes to or comes back from the background, which the text-mode phone has not.
#pragma warning disable 67
        public event EventHandler<ActivatedEventArgs> Activated;

        public event EventHandler<DeactivatedEventArgs> Deactivated;
#pragma warning restore 67

        internal void OnLaunching()
        {
            Launching?.Invoke(this, new LaunchingEventArgs());
        }

        internal void OnClosing()
        {
            Closing?.Invoke(this, new ClosingEventArgs());
        }
    }

    public enum IdleDetectionMode
    {
        Enabled,
        Disabled
    }

    public class LaunchingEventArgs : EventArgs
    {
    }

    public class ActivatedEventArgs : EventArgs
    {
    }

    public class DeactivatedEventArgs : EventArgs
    {
    }

    public class ClosingEventArgs : EventArgs
    {
    }

    public sealed class ShellTile
    {
        internal static readonly List<ShellTile> Tiles = new List<ShellTile>();

        private ShellTile()
        {
        }

        public static IEnumerable<ShellTile> ActiveTiles
        {
            // Secondary tiles only; on the phone the app's own tile always comes first.
            get { return Tiles.ToArray(); }
        }

        public Uri NavigationUri { get; private set; }

        internal StandardTileData Data { get; private set; }

        public static void Create(Uri navigationUri, StandardTileData initialData)
        {
            // No duplicate check here; the phone throws for a URI that has a tile already.
            Tiles.Add(new ShellTile { NavigationUri = navigationUri, Data = initialData });
        }

        public void Delete()
        {
            Tiles.Remove(this);
        }
    }

    public class StandardTileData
    {
        public Uri BackgroundImage { get; set; }

        public string Title { get; set; }

        public int? Count { get; set; }

        public string BackTitle { get; set; }

        public string BackContent { get; set; }
    }
}
