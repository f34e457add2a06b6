/*
 * Holds the points of a chart line and orders them for display. Each ChartSeriesItem carries X, Y
 * and Status values and raises PropertyChanged when one of them is replaced.
 * SortableChartSeriesObservableCollection first overwrites Y with a negative severity number for
 * items whose status is not Up or Active. It then sorts its inner list with
 * ChartSeriesItem.CompareTo, which puts larger Y first, and raises a single Reset. ChartSeries
 * owns one such collection and passes SortByY through to it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using VdcDAL;

namespace UI.Common
{
    [System.Diagnostics.DebuggerDisplay("X={X}, Y={Y}")]
    /// <summary>
    /// Chart series item model
    /// </summary>
    public class ChartSeriesItem : INotifyPropertyChanged, IComparable
    {

        private object x;
        public object X
        {
            get { return x; }
            // The values are held as object, so != compares references. A boxed number set again
            // in a new box counts as a change and raises the event.
            set { if (x != value) { x = value; OnPropertyChanged(new PropertyChangedEventArgs("X")); } }
        }

        private object y;
        public object Y
        {
            get { return y; }
            set { if (y != value) { y = value; OnPropertyChanged(new PropertyChangedEventArgs("Y")); } }
        }

        private object status;
        public object Status
        {
            get { return status; }
            set { if (status != value) { status = value; OnPropertyChanged(new PropertyChangedEventArgs("Status")); } }
        }

        /// <summary>
        /// The empty delegate means PropertyChanged always has a subscriber, so OnPropertyChanged
        /// can invoke it without a null check.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged = delegate { };

        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            PropertyChanged(this, e);
        }

        /// <summary>
        /// Orders by descending Y. The other item's Y is read through its string form, and a Y that
        /// does not parse leaves objectYValue at 0. This item's Y is unboxed directly, so it must
        /// be a boxed int. Example: this.Y=5 and other Y=3 gives 2 &gt; 0 and returns -1, so 5
        /// sorts before 3.
        /// </summary>
        public int CompareTo(Object obj)
        {
            int objectYValue = -100;
            bool tryParse = Int32.TryParse(((ChartSeriesItem)obj).Y.ToString(), out objectYValue);
            if (((int)this.Y - objectYValue) > 0)
            {
                return -1;
            }
            else if (((int)this.Y - objectYValue) < 0)
            {
                return 1;
            }
            else
            {
                return 0;
            }
        }
    }

    /// <summary>
    /// Chart series observable collection - sorts by Y, with order of statuses according to severity
    /// </summary>
    public class SortableChartSeriesObservableCollection<T> : ObservableCollection<T> where T : ChartSeriesItem
    {
        /// <summary>
        /// The casts to List&lt;ChartSeriesItem&gt; depend on Items being the
        /// List&lt;ChartSeriesItem&gt; that ObservableCollection creates by default. Example:
        /// status value 4 gives Y=-4, which sorts after Y=-1 and after every non-negative Y. Items
        /// whose status is Up or Active keep their own Y.
        /// </summary>
        public void SortByY()
        {
            //make different values of status (<0) correspond to Y=statusValue*-1 to represnt prioriy by severity
            foreach (ChartSeriesItem item in this.Items as List<ChartSeriesItem>)
            {
                if (item.Status is VDSStatus && (VDSStatus)item.Status != VDSStatus.Up)
                {
                    item.Y = -(int)(VDSStatus)item.Status;
                }
                else if (item.Status is VMStatus && (VMStatus)item.Status != VMStatus.Up)
                {
                    item.Y = -(int)(VMStatus)item.Status;
                }
                else if (item.Status is StorageDomainStatus && (StorageDomainStatus)item.Status != StorageDomainStatus.Active)
                {
                    item.Y = -(int)(StorageDomainStatus)item.Status;
                }
            }
            (this.Items as List<ChartSeriesItem>).Sort();
            // The inner list was sorted directly, so no per-item events were raised. Reset tells
            // bound views to reload the whole list.
            OnCollectionChanged(new System.Collections.Specialized.NotifyCollectionChangedEventArgs(System.Collections.Specialized.NotifyCollectionChangedAction.Reset));
        }
    }
    public class ChartSeries
    {
        /// <summary>
        /// The ChartSeries represents a line in a Chart
        /// </summary>
        public IList<ChartSeriesItem> Items
        {
            get;
            set;
        }
        public ChartSeries()
        {
            // SortByY casts Items back to this collection type. Assigning another IList through
            // the setter makes that cast return null.
            Items = new SortableChartSeriesObservableCollection<ChartSeriesItem>();
        }
        /// <summary>
        /// if this ChartSeries's items can be sorted, calls the sortByY() function
        /// </summary>
        public void SortByY()
        {
            (Items as SortableChartSeriesObservableCollection<ChartSeriesItem>).SortByY();
        }
    }
}
