// Stand-in for Windows Phone 7.1's contacts chooser and dialer (Microsoft.Phone.Tasks), written from the app's calls:
// the chooser reads a name and a number from the text-mode phone (an empty name is Cancel); the dialer prints the call.
using System;
using WindowsPhone;

namespace Microsoft.Phone.Tasks
{
    public enum TaskResult
    {
        OK,
        Cancel
    }

    public class PhoneNumberResult : EventArgs
    {
        public TaskResult TaskResult { get; internal set; }

        public string DisplayName { get; internal set; }

        public string PhoneNumber { get; internal set; }
    }

    public sealed class PhoneNumberChooserTask
    {
        public event EventHandler<PhoneNumberResult> Completed;

        public void Show()
        {
            PhoneNumberResult result = new PhoneNumberResult { DisplayName = TextModePhone.Ask("contact name (empty: cancel): ") };
            result.TaskResult = string.IsNullOrEmpty(result.DisplayName) ? TaskResult.Cancel : TaskResult.OK;
            if (result.TaskResult == TaskResult.OK)
            {
                result.PhoneNumber = TextModePhone.Ask("phone number: ");
            }
            Completed?.Invoke(this, result);
        }
    }

    public sealed class PhoneCallTask
    {
        public string DisplayName { get; set; }

        public string PhoneNumber { get; set; }

        public void Show()
        {
            // Dials at once; the phone first asks the user to confirm the call.
            TextModePhone.Out.WriteLine("[calling] " + DisplayName + " at " + PhoneNumber);
        }
    }
}
