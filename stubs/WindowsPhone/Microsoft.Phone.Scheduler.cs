// Stand-in for Windows Phone 7.1's scheduler (Microsoft.Phone.Scheduler), written from the app's calls: it stores,
// finds, lists and removes alarms and reminders by name, for the run of the text-mode phone.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Phone.Scheduler
{
    public abstract class ScheduledAction
    {
        protected ScheduledAction(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        public DateTime BeginTime { get; set; }
    }

    public abstract class ScheduledNotification : ScheduledAction
    {
        protected ScheduledNotification(string name)
            : base(name)
        {
        }

        public string Content { get; set; }
    }

    public sealed class Alarm : ScheduledNotification
    {
        public Alarm(string name)
            : base(name)
        {
        }
    }

    public sealed class Reminder : ScheduledNotification
    {
        public Reminder(string name)
            : base(name)
        {
        }

        public Uri NavigationUri { get; set; }
    }

    public static class ScheduledActionService
    {
        /// <summary>
        /// Actions live only in this list for the process, and TextModePhone.Run empties it; the
        /// phone's scheduler keeps them on the device across app runs.
        /// </summary>
        internal static readonly List<ScheduledAction> Actions = new List<ScheduledAction>();

        public static ScheduledAction Find(string name)
        {
            return Actions.FirstOrDefault(action => action.Name == name);
        }

        public static void Add(ScheduledAction action)
        {
            if (Find(action.Name) != null)
            {
                throw new InvalidOperationException("An action named " + action.Name + " exists already");
            }
            Actions.Add(action);
        }

        public static void Remove(string name)
        {
            if (Actions.RemoveAll(action => action.Name == name) == 0)
            {
                throw new InvalidOperationException("No action named " + name);
            }
        }

        public static IEnumerable<T> GetActions<T>() where T : ScheduledAction
        {
            return Actions.OfType<T>().ToArray();
        }
    }
}
