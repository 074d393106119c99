/*
 * Serves as the home page that links to the add and list pages. It is also the target of tiles and
 * reminders: arriving with contact and phone in the query deletes the matching tile, starts a
 * phone call and then goes back.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Tasks;
using Microsoft.Phone.Shell;
using Microsoft.Phone.Scheduler;

namespace Call_Reminder
{
    public partial class MainPage : PhoneApplicationPage
    {
        /// <summary>
        /// Both are filled from the query string in OnNavigatedTo and read by DeleteExistingTile.
        /// </summary>
        private string contactName;
        private string phoneNumber;

        public MainPage()
        {
            InitializeComponent();
        }

        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);

            // Only a new navigation acts, so coming back to this page, such as after the call,
            // does not dial again.
            if (e.NavigationMode == System.Windows.Navigation.NavigationMode.New &&
                NavigationContext.QueryString.TryGetValue("contact", out contactName) &&
                NavigationContext.QueryString.TryGetValue("phone", out phoneNumber))
            {
                DeleteExistingTile();

                PhoneCallTask phoneCallTask = new PhoneCallTask();
                phoneCallTask.DisplayName = contactName;
                phoneCallTask.PhoneNumber = phoneNumber;
                phoneCallTask.Show();

                // Leaves the page only when there is one to go back to. When opened from a tile or
                // a reminder there may be none.
                if (NavigationService.CanGoBack)
                {
                    NavigationService.GoBack();
                }
            }
        }

        private void DeleteExistingTile()
        {
            // Matches by substring on the tile's URI, as AddPage does, so the tile for this
            // contact and number is removed once it has been used.
            ShellTile tile = ShellTile.ActiveTiles.FirstOrDefault(x =>
                x.NavigationUri.ToString().Contains(contactName) &&
                x.NavigationUri.ToString().Contains(phoneNumber));

            if (tile != null)
            {
                tile.Delete();
            }
        }

        private void button1_Click(object sender, RoutedEventArgs e)
        {
            NavigationService.Navigate(new Uri("/AddPage.xaml", UriKind.Relative));
        }

        private void button2_Click(object sender, RoutedEventArgs e)
        {
            NavigationService.Navigate(new Uri("/MyRemindersPage.xaml", UriKind.Relative));
        }
    }
}
