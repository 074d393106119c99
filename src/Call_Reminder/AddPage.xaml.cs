/*
 * Lets the user pick a contact and schedule a prompt to call them in one of three forms: an alarm,
 * a reminder, or a secondary Start tile. The contact fields are filled either from the query
 * string in OnNavigatedTo or from the phone number chooser. The three radio buttons decide whether
 * the date and time pickers are shown. The save button validates the inputs and hands off to one
 * of three creators. Alarms and reminders both use the scheduler name "contact at phone", so a new
 * one replaces any earlier alarm or reminder for that pair before the page navigates back.
 */
using System;
using System.Collections.Generic;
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
    public partial class AddPage : PhoneApplicationPage
    {
        public AddPage()
        {
            InitializeComponent();
            // Visibility is set in Loaded rather than here, so the radio buttons' state is read
            // from the page as it is shown.
            Loaded += AddPage_Loaded;
        }

        /// <summary>
        /// The pickers are hidden only when neither alarm nor reminder is selected, so an entry
        /// opened with a preselected alarm or reminder keeps them visible.
        /// </summary>
        private void AddPage_Loaded(object sender, RoutedEventArgs e)
        {
            if (radioButton1.IsChecked == false &&
                radioButton2.IsChecked == false)
            {
                HideTimeControls();
            }
        }

        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);

            string contactName;
            string phone;
            string type;

            // All three keys must be present, as MyRemindersPage sends them when the user edits an
            // entry. A plain navigation from MainPage has none, so the fields start empty. A type
            // other than "alarm" or "reminder" fills in the contact but checks no radio button.
            if (NavigationContext.QueryString.TryGetValue("contact", out contactName) &&
                NavigationContext.QueryString.TryGetValue("phone", out phone) &&
                NavigationContext.QueryString.TryGetValue("type", out type))
            {
                tbContactName.Text = contactName;
                tbPhoneNumber.Text = phone;

                if (type == "alarm")
                {
                    radioButton1.IsChecked = true;
                }
                else if (type == "reminder")
                {
                    radioButton2.IsChecked = true;
                }
            }
        }

        private void button1_Click(object sender, RoutedEventArgs e)
        {
            // A new chooser is created on each click. Its Completed handler fills the same two
            // text boxes that the save button later checks.
            PhoneNumberChooserTask phoneNumberChooserTask = new PhoneNumberChooserTask();
            phoneNumberChooserTask.Completed += phoneNumberChooserTask_Completed;

            try
            {
                // Any exception from opening the chooser is reported with a message instead of
                // propagating.
                phoneNumberChooserTask.Show();
            }
            catch
            {
                MessageBox.Show("Error opening contact chooser");
            }
        }

        private void phoneNumberChooserTask_Completed(object sender, PhoneNumberResult e)
        {
            // Cancelling the chooser leaves the previously chosen contact in place.
            if (e.TaskResult == TaskResult.OK)
            {
                tbContactName.Text = e.DisplayName;
                tbPhoneNumber.Text = e.PhoneNumber;
            }
        }

        private void HideTimeControls()
        {
            tbDate.Visibility = System.Windows.Visibility.Collapsed;
            datePicker.Visibility = System.Windows.Visibility.Collapsed;
            tbTime.Visibility = System.Windows.Visibility.Collapsed;
            timePicker.Visibility = System.Windows.Visibility.Collapsed;
        }

        private void ShowTimeControls()
        {
            tbDate.Visibility = System.Windows.Visibility.Visible;
            datePicker.Visibility = System.Windows.Visibility.Visible;
            tbTime.Visibility = System.Windows.Visibility.Visible;
            timePicker.Visibility = System.Windows.Visibility.Visible;
        }

        private void radioButton1_Checked(object sender, RoutedEventArgs e)
        {
            ShowTimeControls();
        }

        private void radioButton2_Checked(object sender, RoutedEventArgs e)
        {
            ShowTimeControls();
        }

        /// <summary>
        /// Tiles carry no time, so the pickers are hidden for the third option.
        /// </summary>
        private void radioButton3_Checked(object sender, RoutedEventArgs e)
        {
            HideTimeControls();
        }

        private void button2_Click(object sender, RoutedEventArgs e)
        {
            // The contact check comes first, so a missing contact is reported even when no type is
            // chosen either.
            if (tbContactName.Text == string.Empty || tbPhoneNumber.Text == string.Empty)
            {
                MessageBox.Show("Choose contact");
            }
            else if (radioButton1.IsChecked == true)
            {
                if (datePicker.Value != null &&
                    timePicker.Value != null)
                {
                    // Joins the date part of the date picker with the hour and minute of the time
                    // picker and forces seconds to 0. For example, 9:30 PM on the chosen day gives
                    // that day at 21:30:00. Any result earlier than now is rejected before
                    // anything is scheduled.
                    DateTime alarmTime = new DateTime(
                        datePicker.Value.Value.Year,
                        datePicker.Value.Value.Month,
                        datePicker.Value.Value.Day,
                        timePicker.Value.Value.Hour,
                        timePicker.Value.Value.Minute,
                        0);

                    if (alarmTime < DateTime.Now)
                    {
                        MessageBox.Show("Alarm time cannot be set to past");
                    }
                    else
                    {
                        CreateAlarm(alarmTime);
                    }
                }
                else
                {
                    MessageBox.Show("Choose date and time");
                }
            }
            else if (radioButton2.IsChecked == true)
            {
                if (datePicker.Value != null &&
                    timePicker.Value != null)
                {
                    // Uses the same combination of picker values and the same past-time check as
                    // the alarm branch.
                    DateTime reminderTime = new DateTime(
                        datePicker.Value.Value.Year,
                        datePicker.Value.Value.Month,
                        datePicker.Value.Value.Day,
                        timePicker.Value.Value.Hour,
                        timePicker.Value.Value.Minute,
                        0);

                    if (reminderTime < DateTime.Now)
                    {
                        MessageBox.Show("Alarm time cannot be set to past");
                    }
                    else
                    {
                        CreateReminder(reminderTime);
                    }
                }
                else
                {
                    MessageBox.Show("Choose date and time");
                }
            }
            else if (radioButton3.IsChecked == true)
            {
                // A tile needs no date or time, so the pickers are not read.
                CreateSecondaryTile();
            }
            else
            {
                MessageBox.Show("Choose reminder type");
            }
        }

        private void CreateSecondaryTile()
        {
            // An existing tile counts as a duplicate when its NavigationUri text contains both the
            // name and the number. MainPage uses the same test to delete the tile after dialing.
            ShellTile tile = ShellTile.ActiveTiles.FirstOrDefault(x =>
                x.NavigationUri.ToString().Contains(tbContactName.Text) &&
                x.NavigationUri.ToString().Contains(tbPhoneNumber.Text));

            if (tile == null)
            {
                StandardTileData newTile = new StandardTileData
                {
                    BackgroundImage = new Uri("Background.png", UriKind.Relative),
                    Title = tbContactName.Text,
                    Count = null,
                    BackTitle = string.Empty,
                    BackContent = "Call " + tbContactName.Text 
                };

                // Tapping the tile opens MainPage with contact and phone in the query, which
                // starts a call to that number. The name and number are placed in the URI as
                // typed.
                ShellTile.Create(new Uri("/MainPage.xaml?contact=" + tbContactName.Text + "&phone=" + tbPhoneNumber.Text, UriKind.Relative), newTile);
            }
            else
            {
                MessageBox.Show("You have already a tile reminder to call " + tbContactName.Text + " at " + tbPhoneNumber.Text);
            }
        }

        private void CreateAlarm(DateTime time)
        {
            // This string is the scheduler key and is also the text after "Call " in Content,
            // which MyRemindersPage later parses back by position.
            string name = tbContactName.Text + " at " + tbPhoneNumber.Text;

            // The scheduler does not accept a second action with an existing name, so any action
            // already using this name is removed first. That action may be an alarm or a reminder.
            if (ScheduledActionService.Find(name) != null)
            {
                ScheduledActionService.Remove(name);
            }

            Alarm alarm = new Alarm(name);
            alarm.Content = "Call " + name;
            alarm.BeginTime = time;
            
            ScheduledActionService.Add(alarm);

            // Returns to the page that opened this one once the alarm has been added.
            NavigationService.GoBack();
        }

        private void CreateReminder(DateTime time)
        {
            string name = tbContactName.Text + " at " + tbPhoneNumber.Text;

            if (ScheduledActionService.Find(name) != null)
            {
                ScheduledActionService.Remove(name);
            }

            Reminder reminder = new Reminder(name);
            reminder.Content = "Call " + name;
            reminder.BeginTime = time;
            // Unlike the alarm, a reminder carries a NavigationUri, so tapping it opens MainPage
            // and dials the number.
            reminder.NavigationUri = new Uri("/MainPage.xaml?contact=" + tbContactName.Text + "&phone=" + tbPhoneNumber.Text, UriKind.Relative);

            ScheduledActionService.Add(reminder);

            NavigationService.GoBack();
        }
    }
}
