// Stand-in for a Windows Phone 7.1 device, written from the app's calls: a text-mode phone that starts the app as the
// phone does and takes a user's taps as typed lines (see README.md). The scheduler and the tiles live for one run.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Scheduler;
using Microsoft.Phone.Shell;

namespace WindowsPhone
{
    public static class TextModePhone
    {
        private static Application app;

        private static TextReader input;

        internal static TextWriter Out { get; private set; }

        public static void Main(string[] args)
        {
            Run(Console.In, Console.Out);
        }

        public static void Run(TextReader input, TextWriter output)
        {
            TextModePhone.input = input;
            Out = output;
            // Each run starts with no alarms, reminders or secondary tiles, which a phone would
            // still hold from earlier runs of the app.
            ScheduledActionService.Actions.Clear();
            ShellTile.Tiles.Clear();
            Out.WriteLine("Commands: tap NAME, select NAME N, set NAME VALUE, back, launch [URI], tiles, quit");
            Launch(string.Empty);

            string line;
            while ((line = Ask("> ")) != null && line != "quit")
            {
                string[] words = line.Split(new char[] { ' ' }, 3);
                if (words[0] == "launch")
                {
                    Launch(line.Substring(6).Trim());
                }
                else if (words[0] == "tiles")
                {
                    foreach (ShellTile tile in ShellTile.ActiveTiles)
                    {
                        Out.WriteLine("tile " + tile.Data.Title + ": " + tile.NavigationUri);
                    }
                    if (!ShellTile.ActiveTiles.Any())
                    {
                        Out.WriteLine("No secondary tiles");
                    }
                }
                else if (app == null)
                {
                    Out.WriteLine("The app is closed: launch it");
                }
                else
                {
                    Act(() => Command(words));
                }
            }
        }

        internal static string Ask(string prompt)
        {
            Out.Write(prompt);
            return input.ReadLine();
        }

        // Starts the app anew: App, Launching, then the frame navigated to the URI, or to the manifest's DefaultTask page.
        private static void Launch(string uri)
        {
            Assembly assembly = typeof(TextModePhone).Assembly;
            if (uri.Length == 0)
            {
                uri = "/" + (string)Xaml.Read(assembly, "/WMAppManifest.xml").Descendants("DefaultTask").First().Attribute("NavigationPage");
            }
            app = (Application)Activator.CreateInstance(assembly.GetType((string)Xaml.Read(assembly, "/App.xaml").Attribute(Xaml.X + "Class"), true));
            Act(() =>
            {
                PhoneApplicationService.Current.OnLaunching();
                PhoneApplicationFrame.Current.NavigationService.Navigate(new Uri(uri, UriKind.Relative));
            });
        }

        // One user action: what the app throws goes to Application.UnhandledException; not Handled, the app closes.
        private static void Act(Action action)
        {
            try
            {
                action();
            }
            catch (Exception exception)
            {
                if (!app.OnUnhandledException())
                {
                    app = null;
                    Out.WriteLine("The app closed: " + exception.GetType().Name + ": " + exception.Message);
                }
            }
            if (app != null)
            {
                Print(PhoneApplicationFrame.Current.NavigationService.CurrentPage);
            }
        }

        private static void Command(string[] words)
        {
            NavigationService navigation = PhoneApplicationFrame.Current.NavigationService;
            FrameworkElement element = words.Length > 1 ? navigation.CurrentPage.FindName(words[1]) as FrameworkElement : null;
            string value = words.Length > 2 ? words[2] : string.Empty;
            int index;
            DateTime time;
            if (element != null && !IsVisible(element))
            {
                element = null;
            }

            if (words[0] == "back" && navigation.CanGoBack)
            {
                navigation.GoBack();
            }
            else if (words[0] == "back")
            {
                PhoneApplicationService.Current.OnClosing();
                app = null;
                Out.WriteLine("The app closed.");
            }
            else if (words[0] == "tap" && element is Button button)
            {
                button.OnClick();
            }
            else if (words[0] == "tap" && element is RadioButton radioButton)
            {
                radioButton.IsChecked = true;
            }
            else if (words[0] == "select" && element is ListBox listBox && int.TryParse(value, out index) && index >= 0 && index < listBox.Items.Count)
            {
                listBox.SelectedIndex = index;
            }
            else if (words[0] == "set" && element is DatePicker datePicker && DateTime.TryParse(value, out time))
            {
                datePicker.Value = time;
            }
            else if (words[0] == "set" && element is TimePicker timePicker && DateTime.TryParse(value, out time))
            {
                timePicker.Value = time;
            }
            else
            {
                Out.WriteLine("Cannot do that on this page: " + string.Join(" ", words));
            }
        }

        private static bool IsVisible(UIElement element)
        {
            return element == null || (element.Visibility == Visibility.Visible && IsVisible(element.Parent));
        }

        // The page as the user sees it: each visible named element with its text, content, check, items or value.
        private static void Print(PhoneApplicationPage page)
        {
            Out.WriteLine("== " + page.GetType().Name);
            foreach (FrameworkElement element in page.Descendants().OfType<FrameworkElement>().Where(IsVisible))
            {
                string shown = element is TextBlock textBlock ? textBlock.Text
                    : element is RadioButton radioButton ? (radioButton.IsChecked == true ? "(*) " : "( ) ") + radioButton.Content
                    : element is Button button ? "[" + button.Content + "]"
                    : element is ListBox listBox ? string.Concat(listBox.Items.Select((item, i) => (i == listBox.SelectedIndex ? "\n  * " : "\n    ") + i + " " + item))
                    : element is DatePicker datePicker ? datePicker.Value?.ToShortDateString()
                    : element is TimePicker timePicker ? timePicker.Value?.ToShortTimeString()
                    : null;
                if (shown != null)
                {
                    Out.WriteLine(element.Name + ": " + shown);
                }
            }
        }
    }
}
