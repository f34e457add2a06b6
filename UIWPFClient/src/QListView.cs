/*
 * A ListView that sorts when a column header is clicked and groups its rows by the property of a
 * chosen column, hiding that column while grouping is active. Header clicks bubble up to
 * GridViewColumnHeaderClickedHandler, which passes the column to Sort. Sort picks the direction
 * from whichever column is marked IsSorted, then either re-sorts the default collection view or
 * raises SortExternal so a handler can sort elsewhere. Setting GroupPropertyName removes the
 * matching column and groups the view by it, putting back the column removed on the previous
 * change. Rows are created as QListViewItem containers.
 */
using System;
using System.Linq;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace UI.WPFClient
{
    public class QListView : System.Windows.Controls.ListView
    {
        /// <summary>
        /// A bubbling event raised instead of sorting locally when UseExternalSort is true. It
        /// carries the property name and direction in SortListViewEventArgs.
        /// </summary>
        public static RoutedEvent SortExternalEvent = EventManager.RegisterRoutedEvent("SortExternal", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(QListView));

        public static readonly DependencyProperty GroupPropertyNameProperty =
          DependencyProperty.Register("GroupPropertyName", typeof(string), typeof(QListView),
          new UIPropertyMetadata(null, GroupPropertyNamePropertyChanged));

        /// <summary>
        /// The column currently taken out of the grid for grouping, together with its former index.
        /// The next grouping change restores it at that index.
        /// </summary>
        private QGridViewColumn lastGroupedColumn;

        private int lastGroupedColumnIndex;

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new QListViewItem();
        }

        protected override void OnInitialized(EventArgs e)
        {
            // Column headers are buttons, so one handler on the bubbling ButtonBase.ClickEvent
            // catches clicks on every header.
            AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler(GridViewColumnHeaderClickedHandler));

            var gridView = View as GridView;
            if (gridView != null)
            {
                // SingleOrDefault throws if more than one column is marked IsDefaultSortColumn.
                // When exactly one is marked, the list starts sorted ascending by it and the first
                // row is selected.
                var column = gridView.Columns.OfType<QGridViewColumn>().SingleOrDefault(a => a.IsDefaultSortColumn);
                if (column != null)
                {
                    Sort(column);
                    SelectedIndex = 0;
                }
            }

            base.OnInitialized(e);
        }

        public bool UseExternalSort { get; set; }

        public event RoutedEventHandler SortExternal
        {
            add { AddHandler(SortExternalEvent, value); }
            remove { RemoveHandler(SortExternalEvent, value); }
        }

        private void Sort(QGridViewColumn column)
        {
            if (!string.IsNullOrEmpty(column.SortPropertyName))
            {
                ListSortDirection direction;
                var columnChanged = false;
                var lastSortedColumn = FindLastSortedColumn();
                // Starts ascending when nothing was sorted yet or the clicked column sorts by a
                // different property, compared case-insensitively. Otherwise the previous
                // direction is reversed. For example, clicking Name gives ascending, clicking Name
                // again gives descending, and then clicking Date gives ascending.
                if (lastSortedColumn == null
                    || string.IsNullOrEmpty(lastSortedColumn.SortPropertyName)
                    || !string.Equals(column.SortPropertyName, lastSortedColumn.SortPropertyName, StringComparison.InvariantCultureIgnoreCase))
                {
                    columnChanged = true;
                    direction = ListSortDirection.Ascending;
                }
                else
                {
                    direction = lastSortedColumn.SortDirection == ListSortDirection.Ascending ? ListSortDirection.Descending : ListSortDirection.Ascending;
                }

                if (UseExternalSort)
                {
                    ExternalSort(column.SortPropertyName, direction);
                }
                else
                {
                    InternalSort(column.SortPropertyName, direction);
                }

                // The new column is marked before the old one is cleared. FindLastSortedColumn
                // relies on at most one column being IsSorted, because SingleOrDefault throws when
                // two are.
                column.SortDirection = direction;
                column.IsSorted = true;

                if (columnChanged && lastSortedColumn != null)
                {
                    lastSortedColumn.IsSorted = false;
                }
            }
        }

        private void InternalSort(string sortBy, ListSortDirection direction)
        {
            // Works on the default view of ItemsSource, which all views sharing that source also
            // use. A null ItemsSource gives no view, and then nothing is sorted.
            ICollectionView dataView = CollectionViewSource.GetDefaultView(ItemsSource);
            if (dataView != null)
            {
                // Clearing the sort descriptions first keeps exactly one sort key, so an earlier
                // column's order does not carry over as a secondary key.
                dataView.SortDescriptions.Clear();
                SortDescription sd = new SortDescription(sortBy, direction);
                dataView.SortDescriptions.Add(sd);
                dataView.Refresh();
            }
        }

        private void ExternalSort(string sortBy, ListSortDirection direction)
        {
            var args = new SortListViewEventArgs(SortExternalEvent, sortBy, direction);
            RaiseEvent(args);
        }

        public string GroupPropertyName
        {
            get { return (string)GetValue(GroupPropertyNameProperty); }
            set { SetValue(GroupPropertyNameProperty, value); }
        }

        private static void GroupPropertyNamePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var listView = d as QListView;
            listView.GroupPropertyNameChanged();
        }

        private void GroupPropertyNameChanged()
        {
            var gridView = View as GridView;
            if (gridView != null)
            {
                // if there is a last grouped column, put it back in the GridViewColumnCollection
                // so as to remove-insert column properly
                if (lastGroupedColumn != null)
                {
                    // The column removed last time goes back at its old index before the search
                    // below, so it can be found again and the grid's indexes are correct. For
                    // example, with columns A, B, C, grouping by B leaves A, C. Switching to C
                    // puts B back at index 1, then finds C at index 2 and removes it.
                    gridView.Columns.Insert(lastGroupedColumnIndex, lastGroupedColumn);
                }

                // An empty GroupPropertyName matches no column. Then column is null, the index is
                // -1, and grouping is cleared.
                var column = gridView.Columns.OfType<QGridViewColumn>().SingleOrDefault(a => !string.IsNullOrEmpty(GroupPropertyName) && string.Equals(a.GroupPropertyName, GroupPropertyName, StringComparison.InvariantCultureIgnoreCase));
                var index = gridView.Columns.IndexOf(column);
                if (column != null)
                {
                    gridView.Columns.Remove(column);
                }

                lastGroupedColumn = column;
                lastGroupedColumnIndex = index;
                InternalGroup(column != null ? column.GroupPropertyName : null);
            }
        }
        private void InternalGroup(string groupBy)
        {
            ICollectionView dv = CollectionViewSource.GetDefaultView(ItemsSource);
            if (dv != null)
            {
                // Grouping is replaced rather than added to, so the view is grouped by at most one
                // property.
                dv.GroupDescriptions.Clear();
                if (!string.IsNullOrEmpty(groupBy))
                {
                    PropertyGroupDescription gd = new PropertyGroupDescription(groupBy);
                    dv.GroupDescriptions.Add(gd);
                }
                dv.Refresh();
            }
        }

        private void GridViewColumnHeaderClickedHandler(object sender, RoutedEventArgs e)
        {
            var headerClicked = e.OriginalSource as GridViewColumnHeader;

            // The Padding role is the filler header to the right of the last column. It has no
            // column to sort.
            if (headerClicked != null && headerClicked.Role != GridViewColumnHeaderRole.Padding)
            {
                var column = headerClicked.Column as QGridViewColumn;
                if (column != null)
                {
                    Sort(column);
                }
            }
        }

        private QGridViewColumn FindLastSortedColumn()
        {
            var gridView = View as GridView;
            if (gridView != null)
            {
                return gridView.Columns.OfType<QGridViewColumn>().SingleOrDefault(a => a.IsSorted);                
            }

            return null;
        }
    }
}
