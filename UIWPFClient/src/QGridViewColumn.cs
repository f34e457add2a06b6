using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace UI.WPFClient
{
    /// <summary>
    /// A GridView column that QListView sorts and groups by (written: QListView uses it; no file
    /// declared it). SortPropertyName is the item property a header click sorts by, GroupPropertyName
    /// the property whose grouping hides the column, IsDefaultSortColumn the column sorted at start;
    /// IsSorted and SortDirection tell the header which way the rows run now.
    /// </summary>
    public class QGridViewColumn : GridViewColumn
    {
        public static readonly DependencyProperty SortPropertyNameProperty =
            DependencyProperty.Register("SortPropertyName", typeof(string), typeof(QGridViewColumn), new UIPropertyMetadata(null));

        public static readonly DependencyProperty GroupPropertyNameProperty =
            DependencyProperty.Register("GroupPropertyName", typeof(string), typeof(QGridViewColumn), new UIPropertyMetadata(null));

        public static readonly DependencyProperty IsDefaultSortColumnProperty =
            DependencyProperty.Register("IsDefaultSortColumn", typeof(bool), typeof(QGridViewColumn), new UIPropertyMetadata(false));

        public static readonly DependencyProperty IsSortedProperty =
            DependencyProperty.Register("IsSorted", typeof(bool), typeof(QGridViewColumn), new UIPropertyMetadata(false));

        public static readonly DependencyProperty SortDirectionProperty =
            DependencyProperty.Register("SortDirection", typeof(ListSortDirection), typeof(QGridViewColumn), new UIPropertyMetadata(ListSortDirection.Ascending));

        public string SortPropertyName
        {
            get { return (string)GetValue(SortPropertyNameProperty); }
            set { SetValue(SortPropertyNameProperty, value); }
        }

        public string GroupPropertyName
        {
            get { return (string)GetValue(GroupPropertyNameProperty); }
            set { SetValue(GroupPropertyNameProperty, value); }
        }

        public bool IsDefaultSortColumn
        {
            get { return (bool)GetValue(IsDefaultSortColumnProperty); }
            set { SetValue(IsDefaultSortColumnProperty, value); }
        }

        public bool IsSorted
        {
            get { return (bool)GetValue(IsSortedProperty); }
            set { SetValue(IsSortedProperty, value); }
        }

        public ListSortDirection SortDirection
        {
            get { return (ListSortDirection)GetValue(SortDirectionProperty); }
            set { SetValue(SortDirectionProperty, value); }
        }
    }

    /// <summary>
    /// Raised by QListView (SortExternal) when UseExternalSort is set: the property and direction the
    /// handler must sort by (written: QListView uses it; no file declared it).
    /// </summary>
    public class SortListViewEventArgs : RoutedEventArgs
    {
        public SortListViewEventArgs(RoutedEvent routedEvent, string sortBy, ListSortDirection direction)
            : base(routedEvent)
        {
            SortBy = sortBy;
            Direction = direction;
        }

        public string SortBy { get; private set; }

        public ListSortDirection Direction { get; private set; }
    }
}
