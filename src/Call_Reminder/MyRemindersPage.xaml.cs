/*
 * Lists the scheduled alarms and reminders and lets the user edit or remove the selected one. On
 * load, both lists are cached from the scheduler and each entry is shown as "name - begin time"
 * text. The buttons parse the selected text back into a name and a time, then scan the cached
 * lists for an entry with that contact name and BeginTime. Every parse depends on the Content
 * format "Call <name> at <phone>" that AddPage writes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Tasks;
using Microsoft.Phone.Shell;
using Microsoft.Phone.Scheduler;

namespace Call_Reminder
{
    public partial class MyRemindersPage : PhoneApplicationPage
    {
        /// <summary>
        /// These are snapshots taken on load. Removing an entry keeps them in step with the list
        /// box, which holds alarms first and then reminders.
        /// </summary>
        List<Alarm> alarms;
        List<Reminder> reminders;

        public MyRemindersPage()
        {
            InitializeComponent();
            Loaded += MyRemindersPage_Loaded;
        }

        private void MyRemindersPage_Loaded(object sender, RoutedEventArgs e)
        {
            alarms = ScheduledActionService.GetActions<Alarm>().ToList();
            reminders = ScheduledActionService.GetActions<Reminder>().ToList();

            listBox1.Items.Clear();

            foreach (Alarm alarm in alarms)
            {
                // Substring(5, …) skips "Call ". For "Call Ann at 555", IndexOf(" at ") is 8, so a
                // length of 4 yields "Ann " with a trailing space, and the item reads "Ann  - "
                // followed by the time.
                listBox1.Items.Add(alarm.Content.Substring(5, alarm.Content.IndexOf(" at ") -4) + " - " + alarm.BeginTime);
            }

            foreach (Reminder reminder in reminders)
            {
                listBox1.Items.Add(reminder.Content.Substring(5, reminder.Content.IndexOf(" at ") -4) + " - " + reminder.BeginTime);
            }
        }

        private void btnChange_Click(object sender, RoutedEventArgs e)
        {
            if (listBox1.SelectedItem == null)
            {
                MessageBox.Show("No reminder selected");
            }
            else
            {
                string name;
                string phone = string.Empty;
                string reminderType = string.Empty;

                // Cutting at IndexOf(" - ") minus 1 drops that trailing space: in "Ann  - …" the
                // index is 4, giving "Ann". The text after the separator is parsed back into a
                // DateTime with the current culture, and the match below needs it to equal
                // BeginTime.
                name = listBox1.SelectedItem.ToString().Substring(0, listBox1.SelectedItem.ToString().IndexOf(" - ") -1);

                string time = listBox1.SelectedItem.ToString().Substring(listBox1.SelectedItem.ToString().IndexOf(" - ")+3);
                DateTime beginTime = Convert.ToDateTime(time);

                for (int i = 0; i < alarms.Count; i++)
                {
                    // A length of IndexOf(" at ") - 5 gives the bare name, for example "Ann",
                    // which matches the name cut from the list text.
                    string contactName = alarms[i].Content.Substring(5, alarms[i].Content.IndexOf(" at ") - 5);

                    if (alarms[i].BeginTime == beginTime && contactName == name)
                    {
                        try
                        {
                            reminderType = "alarm";
                            // The phone number is everything after the first " at ".
                            phone = alarms[i].Content.Substring(alarms[i].Content.IndexOf(" at ") + 4);
                        }
                        catch
                        {
                        }
                    }
                }

                // Reminders are scanned after alarms, so if both match, the reminder's type and
                // phone are the ones sent.
                for (int i = 0; i < reminders.Count; i++)
                {
                    string contactName = reminders[i].Content.Substring(5, reminders[i].Content.IndexOf(" at ") - 5);

                    if (reminders[i].BeginTime == beginTime && contactName == name)
                    {
                        try
                        {
                            reminderType = "reminder";
                            phone = reminders[i].Content.Substring(reminders[i].Content.IndexOf(" at ") + 4);
                        }
                        catch
                        {
                        }
                    }
                }

                // AddPage reads these three keys to prefill its form. If nothing matched, phone
                // and type are sent empty.
                NavigationService.Navigate(new Uri("/AddPage.xaml?contact=" + name + "&phone=" + phone + "&type=" + reminderType, UriKind.Relative));
            }
        }

        private void btnRemove_Click(object sender, RoutedEventArgs e)
        {
            if (listBox1.SelectedItem == null)
            {
                MessageBox.Show("No reminder selected");
            }
            else
            {
                string name = listBox1.SelectedItem.ToString().Substring(0, listBox1.SelectedItem.ToString().IndexOf(" - ") -1);

                string time = listBox1.SelectedItem.ToString().Substring(listBox1.SelectedItem.ToString().IndexOf(" - ") + 3);
                DateTime beginTime = Convert.ToDateTime(time);

                for (int i = 0; i < alarms.Count; i++)
                {
                    string contactName = alarms[i].Content.Substring(5, alarms[i].Content.IndexOf(" at ") - 5);

                    if (alarms[i].BeginTime == beginTime && contactName == name)
                    {
                        try
                        {
                            // Content without "Call " is the scheduler name AddPage used, for
                            // example "Ann at 555".
                            ScheduledActionService.Remove(alarms[i].Content.Substring(5));
                            alarms.RemoveAt(i);

                            // The cached list and the list box are trimmed together, so later
                            // lookups cannot find the removed entry.
                            listBox1.Items.RemoveAt(listBox1.SelectedIndex);
                        }
                        catch
                        {
                        }
                        // Stops after the first matching alarm, so the reminders are not scanned.
                        return;
                    }
                }

                for (int i = 0; i < reminders.Count; i++)
                {
                    string contactName = reminders[i].Content.Substring(5, reminders[i].Content.IndexOf(" at ") - 5);

                    if (reminders[i].BeginTime == beginTime && contactName == name)
                    {
                        try
                        {
                            ScheduledActionService.Remove(reminders[i].Content.Substring(5));
                            reminders.RemoveAt(i);

                            listBox1.Items.RemoveAt(listBox1.SelectedIndex);
                        }
                        catch
                        { 
                        }
                        break;
                    }
                }
            }
        }
    }
}
