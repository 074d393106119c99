/*
 * Drives the app end to end through TextModePhone.Run: each test feeds a script of typed lines and
 * reads back the printed text, cut into one entry per command. Save and SaveTwoAndList build the
 * scripts for adding an alarm, a reminder or a tile from the main page and for opening the
 * reminders list. Assertions check the printed pages and the static ScheduledActionService list,
 * which Run empties at its start, so each test sees only what its own script scheduled.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Microsoft.Phone.Scheduler;
using WindowsPhone;
using Xunit;

namespace Call_Reminder.Tests
{
    // Each test types a user's lines into the text-mode phone, which starts the app as the phone does.
    public class CallReminderTests
    {
        /// <summary>
        /// Half past ten on the next day, so a saved time is in the future whatever hour the tests
        /// run; Tomorrow.AddDays(-2) is half past ten yesterday, always past.
        /// </summary>
        private static readonly DateTime Tomorrow = DateTime.Today.AddDays(1).AddHours(10).AddMinutes(30);

        // What the phone showed: [0] at the start, then one entry for each command typed.
        private static string[] Run(params string[] lines)
        {
            StringWriter output = new StringWriter();
            TextModePhone.Run(new StringReader(string.Concat(lines.Select(line => line + "\n"))), output);
            // The phone prints "> " before reading each line, so the text before the first prompt
            // is the start page and each later piece is what one command printed; the chooser
            // reads under its own prompts, so its answers stay in the piece of the tap that opened
            // it.
            string[] shown = output.ToString().Split("> ");
            // The final prompt meets end of input and nothing follows it, so its empty piece is
            // dropped: n commands give entries 0 to n.
            return shown.Take(shown.Length - 1).ToArray();
        }

        // From the main page: add, choose the contact, check the kind, pick the date and time, save.
        private static string[] Save(string kind, string contact, string number, DateTime time)
        {
            // The first tap opens the add page and the second the contact chooser, which takes the
            // next two lines as name and number; dates are written for DateTime.TryParse in the
            // phone's set command.
            return new string[] { "tap button1", "tap button1", contact, number, "tap " + kind,
                "set datePicker " + time.ToString("yyyy-MM-dd"), "set timePicker " + time.ToString("HH:mm"), "tap button2" };
        }

        // An alarm for Ann, a reminder for Bob an hour later, then "my reminders".
        private static string[] SaveTwoAndList(params string[] then)
        {
            // Saving an alarm or reminder returns to the main page, where this last tap button2
            // opens the reminders list.
            return Save("radioButton1", "Ann", "555 0101", Tomorrow).Concat(Save("radioButton2", "Bob", "555 0202", Tomorrow.AddHours(1)))
                .Concat(new string[] { "tap button2" }).Concat(then).ToArray();
        }

        [Fact]
        public void StartShowsMainPageAndMovesBetweenPages()
        {
            // Entry 1 is the add page; entry 2 is the main page again because back pops the stack.
            string[] shown = Run("tap button1", "back", "tap button2");

            Assert.Contains("== MainPage\n", shown[0]);
            Assert.Contains("button1: [add reminder]", shown[0]);
            Assert.Contains("button2: [my reminders]", shown[0]);
            Assert.StartsWith("== AddPage", shown[1]);
            Assert.StartsWith("== MainPage", shown[2]);
            Assert.StartsWith("== MyRemindersPage", shown[3]);
        }

        [Fact]
        public void ChooserFillsContactAndCancelLeavesIt()
        {
            // Entry 2 is the tap whose chooser read Ann and her number; in entry 3 the chooser got
            // an empty name, a Cancel, and the fields still hold Ann.
            string[] shown = Run("tap button1", "tap button1", "Ann", "555 0101", "tap button1", "");

            Assert.Contains("tbContactName: Ann\n", shown[2]);
            Assert.Contains("tbPhoneNumber: 555 0101\n", shown[2]);
            Assert.Contains("tbContactName: Ann\n", shown[3]);
            Assert.Contains("tbPhoneNumber: 555 0101\n", shown[3]);
        }

        [Fact]
        public void AlarmAndReminderShowDateAndTimeAndTileHidesThem()
        {
            // Print lists only visible elements, so an absent picker is a hidden one: no kind
            // checked hides both, Tile hides the time picker and unchecks Reminder, Alarm shows
            // them again.
            string[] shown = Run("tap button1", "tap radioButton2", "tap radioButton3", "tap radioButton1");

            Assert.DoesNotContain("datePicker", shown[1]);
            Assert.Contains("datePicker: ", shown[2]);
            Assert.Contains("timePicker: ", shown[2]);
            Assert.Contains("radioButton3: (*) Tile", shown[3]);
            Assert.Contains("radioButton2: ( ) Reminder", shown[3]);
            Assert.DoesNotContain("timePicker", shown[3]);
            Assert.Contains("timePicker: ", shown[4]);
        }

        [Fact]
        public void SaveAlarmSchedulesItAndGoesBack()
        {
            string[] shown = Run(Save("radioButton1", "Ann", "555 0101", Tomorrow));

            Alarm alarm = ScheduledActionService.GetActions<Alarm>().Single();
            Assert.Equal("Ann at 555 0101", alarm.Name);
            Assert.Equal("Call Ann at 555 0101", alarm.Content);
            Assert.Equal(Tomorrow, alarm.BeginTime);
            Assert.StartsWith("== MainPage", shown.Last());
        }

        [Fact]
        public void SaveReminderSchedulesItWithItsLink()
        {
            Run(Save("radioButton2", "Ann", "555 0101", Tomorrow));

            Reminder reminder = ScheduledActionService.GetActions<Reminder>().Single();
            Assert.Equal("Ann at 555 0101", reminder.Name);
            Assert.Equal("Call Ann at 555 0101", reminder.Content);
            Assert.Equal(Tomorrow, reminder.BeginTime);
            Assert.Equal("/MainPage.xaml?contact=Ann&phone=555 0101", reminder.NavigationUri.ToString());
            Assert.Empty(ScheduledActionService.GetActions<Alarm>());
        }

        [Fact]
        public void SaveTilePinsOneTileForAContact()
        {
            // Saving a tile leaves the add page open, so the second tap button2 (entry 5) tries
            // the same contact again and only gets a message; entry 6 lists just one tile.
            string[] shown = Run("tap button1", "tap button1", "Ann", "555 0101", "tap radioButton3", "tap button2", "tap button2", "tiles");

            Assert.StartsWith("[message] You have already a tile reminder to call Ann at 555 0101", shown[5]);
            Assert.Equal("tile Ann: /MainPage.xaml?contact=Ann&phone=555 0101\n", shown[6]);
        }

        [Fact]
        public void SaveTellsWhatIsMissingOrInThePast()
        {
            DateTime yesterday = Tomorrow.AddDays(-2);
            // Entry 2 saves with no contact, 4 with no kind, 7 an alarm dated yesterday and 9 the
            // same date as a reminder; each stays on the add page.
            string[] shown = Run("tap button1", "tap button2", "tap button1", "Ann", "555 0101", "tap button2",
                "tap radioButton1", "set datePicker " + yesterday.ToString("yyyy-MM-dd"), "tap button2", "tap radioButton2", "tap button2");

            Assert.StartsWith("[message] Choose contact\n", shown[2]);
            Assert.StartsWith("[message] Choose reminder type\n", shown[4]);
            Assert.StartsWith("[message] Alarm time cannot be set to past\n== AddPage", shown[7]);
            Assert.StartsWith("[message] Alarm time cannot be set to past\n== AddPage", shown[9]);
            Assert.Empty(ScheduledActionService.GetActions<ScheduledAction>());
        }

        [Fact]
        public void MyRemindersListsAlarmsAndReminders()
        {
            string[] shown = Run(SaveTwoAndList());

            // Unselected items print as newline, four spaces, index and item; " +- " takes the
            // spaces before the dash and Regex.Escape keeps the date's dots, slashes or colons
            // literal.
            Assert.Matches("\n    0 Ann +- " + Regex.Escape(Tomorrow.ToString()) + "\n", shown.Last());
            Assert.Matches("\n    1 Bob +- " + Regex.Escape(Tomorrow.AddHours(1).ToString()) + "\n", shown.Last());
        }

        [Fact]
        public void ChangeOpensTheSelectedOneAndSavingReplacesIt()
        {
            DateTime later = Tomorrow.AddDays(1);
            string[] shown = Run(SaveTwoAndList("select listBox1 1", "tap btnChange",
                "set datePicker " + later.ToString("yyyy-MM-dd"), "set timePicker " + later.ToString("HH:mm"), "tap button2"));

            // Counting back from the list shown after saving: -1 save, -2 time, -3 date, -4 the
            // add page that btnChange opened.
            string addPage = shown[shown.Length - 4];
            Assert.Contains("tbContactName: Bob\n", addPage);
            Assert.Contains("tbPhoneNumber: 555 0202\n", addPage);
            Assert.Contains("radioButton2: (*) Reminder", addPage);
            // Single shows the change replaced Bob's reminder instead of adding a second one.
            Assert.Equal(later, ScheduledActionService.GetActions<Reminder>().Single().BeginTime);
            Assert.Matches("\n    1 Bob +- " + Regex.Escape(later.ToString()) + "\n", shown.Last());
        }

        [Fact]
        public void RemoveTakesTheSelectedOneOutOfListAndScheduler()
        {
            // With nothing selected, btnRemove and btnChange each give a message (entries -4 and
            // -3); once Ann is removed, Bob moves up to index 0.
            string[] shown = Run(SaveTwoAndList("tap btnRemove", "tap btnChange", "select listBox1 0", "tap btnRemove"));

            Assert.StartsWith("[message] No reminder selected\n", shown[shown.Length - 4]);
            Assert.StartsWith("[message] No reminder selected\n", shown[shown.Length - 3]);
            Assert.DoesNotContain("Ann", shown.Last());
            Assert.Contains("0 Bob", shown.Last());
            Assert.Empty(ScheduledActionService.GetActions<Alarm>());
            Assert.Single(ScheduledActionService.GetActions<Reminder>());
        }

        [Fact]
        public void OpeningATileDeletesItAndDialsTheContact()
        {
            // The launch line starts the app anew at the tile's URI; entry 5 holds the call, entry
            // 6 shows no tile left.
            string[] shown = Run("tap button1", "tap button1", "Ann", "555 0101", "tap radioButton3", "tap button2",
                "launch /MainPage.xaml?contact=Ann&phone=555 0101", "tiles", "tap button1", "back");

            Assert.StartsWith("[calling] Ann at 555 0101\n== MainPage", shown[5]);
            Assert.Equal("No secondary tiles\n", shown[6]);
            Assert.StartsWith("== MainPage", shown[8]);
            // The main page is navigated to again on back from the add page, yet no second call is
            // made.
            Assert.DoesNotContain("[calling]", shown[8]);
        }
    }
}
