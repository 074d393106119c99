// Stand-in for Windows Phone 7.1's Silverlight controls (System.Windows.Controls), written from the app's calls.
using System.Collections.ObjectModel;
using System.Linq;

namespace System.Windows.Controls
{
    public class Grid : FrameworkElement
    {
    }

    public class StackPanel : FrameworkElement
    {
    }

    public class TextBlock : FrameworkElement
    {
        public string Text { get; set; } = string.Empty;
    }

    public class ContentControl : FrameworkElement
    {
        public object Content { get; set; }
    }

    public class Button : ContentControl
    {
        public event RoutedEventHandler Click;

        internal void OnClick()
        {
            Click?.Invoke(this, new RoutedEventArgs());
        }
    }

    public class RadioButton : ContentControl
    {
        private bool? isChecked = false;

        public string GroupName { get; set; }

        public event RoutedEventHandler Checked;

        // Checking one unchecks the others of its GroupName on the page.
        public bool? IsChecked
        {
            get
            {
                return isChecked;
            }
            set
            {
                if (isChecked == value)
                {
                    return;
                }
                isChecked = value;
                if (value == true)
                {
                    UIElement root = this;
                    while (root.Parent != null)
                    {
                        root = root.Parent;
                    }
                    // Buttons with no GroupName all match one another here, across the whole page;
                    // in Silverlight such buttons group only with those under the same parent.
                    foreach (RadioButton other in root.Descendants().OfType<RadioButton>().Where(other => other != this && other.GroupName == GroupName))
                    {
                        other.IsChecked = false;
                    }
                    Checked?.Invoke(this, new RoutedEventArgs());
                }
            }
        }
    }

    public class ListBox : FrameworkElement
    {
        public ItemCollection Items { get; } = new ItemCollection();

        public int SelectedIndex
        {
            get { return Items.SelectedIndex; }
            set { Items.SelectedIndex = value; }
        }

        public object SelectedItem
        {
            get { return SelectedIndex < 0 ? null : Items[SelectedIndex]; }
        }
    }

    // The selection lives with the items, so that removing the selected item or clearing the list clears it.
    public class ItemCollection : Collection<object>
    {
        internal int SelectedIndex = -1;

        protected override void ClearItems()
        {
            SelectedIndex = -1;
            base.ClearItems();
        }

        protected override void RemoveItem(int index)
        {
            SelectedIndex = index == SelectedIndex ? -1 : index < SelectedIndex ? SelectedIndex - 1 : SelectedIndex;
            base.RemoveItem(index);
        }
    }
}
