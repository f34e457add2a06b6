/*
 * Shows one month as a fixed grid of 42 clickable day buttons and keeps one of them selected to
 * match the Date property. The template supplies a panel named PART_DaysPanel. OnApplyTemplate
 * stores it, and TryInitDays fills it with CalendarDay buttons, each wired back to DayClick.
 * Changing Date to another month or year, or assigning a new DayDataItems, rebuilds every button.
 * A change of day alone only moves the selection through UpdateSelectedDay. The month commands and
 * day clicks all work by setting Date and then reselecting, so Date is the state the grid follows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Controls.Primitives;
using System.Globalization;

namespace UI.WPFClient
{
    [TemplatePart(Name = "PART_DaysPanel", Type = typeof(Panel))]
    public class Calendar : Control
    {
        #region Commands

        /// <summary>
        /// Elements in the template, such as buttons, raise these two commands; the CommandBindings
        /// added in the constructor catch them as they route up to this control.
        /// </summary>
        public static RoutedCommand NextMonthCommand = new RoutedCommand("NextMonth", typeof(Calendar));
        public static RoutedCommand PreviousMonthCommand = new RoutedCommand("PreviousMonth", typeof(Calendar));

        #endregion

        #region Dependency Properties

        /// <summary>
        /// The default DateTime.Now is evaluated once, when the property is registered. So every
        /// calendar that never sets Date starts at that same moment, not at its own creation time.
        /// </summary>
        public static readonly DependencyProperty DateProperty = DependencyProperty.Register("Date",
            typeof(DateTime), typeof(Calendar), new UIPropertyMetadata(DateTime.Now, DateChanged));

        public DateTime Date
        {
            get { return (DateTime)GetValue(DateProperty); }
            set { SetValue(DateProperty, value); }
        }

        private static void DateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var calendar = (Calendar)d;
            calendar.DateChanged((DateTime)e.OldValue, (DateTime)e.NewValue);
        }

        public static readonly DependencyProperty MaxDateProperty = DependencyProperty.Register("MaxDate",
            typeof(DateTime), typeof(Calendar), new UIPropertyMetadata());

        public DateTime MaxDate
        {
            get { return (DateTime)GetValue(MaxDateProperty); }
            set { SetValue(MaxDateProperty, value); }
        }

        public static readonly DependencyProperty MinDateProperty = DependencyProperty.Register("MinDate",
            typeof(DateTime), typeof(Calendar), new UIPropertyMetadata());

        public DateTime MinDate
        {
            get { return (DateTime)GetValue(MinDateProperty); }
            set { SetValue(MinDateProperty, value); }
        }

        /// <summary>
        /// No default is given, so Today starts as DateTime.MinValue and marks no day until it is
        /// set. It has no change callback, so a new value shows only after the next rebuild of the
        /// days.
        /// </summary>
        public static readonly DependencyProperty TodayProperty = DependencyProperty.Register("Today",
            typeof(DateTime), typeof(Calendar), new UIPropertyMetadata());

        public DateTime Today
        {
            get { return (DateTime)GetValue(TodayProperty); }
            set { SetValue(TodayProperty, value); }
        }

        /// <summary>
        /// Like Today, it is read only while the days are built.
        /// </summary>
        public static readonly DependencyProperty PreviewedDayProperty = DependencyProperty.Register("PreviewedDay",
            typeof(DateTime), typeof(Calendar), new UIPropertyMetadata());

        public DateTime PreviewedDay
        {
            get { return (DateTime)GetValue(PreviewedDayProperty); }
            set { SetValue(PreviewedDayProperty, value); }
        }

        public static readonly DependencyProperty DaysOfWeekProperty = DependencyProperty.Register("DaysOfWeek",
            typeof(IEnumerable), typeof(Calendar), new UIPropertyMetadata(null));

        public IEnumerable DaysOfWeek
        {
            get { return (IEnumerable)GetValue(DaysOfWeekProperty); }
            set { SetValue(DaysOfWeekProperty, value); }
        }

        /// <summary>
        /// Applied to each CalendarDay only when the day is created, so a change takes effect at
        /// the next rebuild.
        /// </summary>
        public static readonly DependencyProperty DayStyleProperty = DependencyProperty.Register("DayStyle",
            typeof(Style), typeof(Calendar), new UIPropertyMetadata(null));

        public Style DayStyle
        {
            get { return (Style)GetValue(DayStyleProperty); }
            set { SetValue(DayStyleProperty, value); }
        }

        /// <summary>
        /// The callback fires only when a different dictionary is assigned; adding or removing
        /// entries in the current one does not rebuild the days. Keys are compared with midnight
        /// dates, so a key with a time part never matches a day.
        /// </summary>
        public static readonly DependencyProperty DayDataItemsProperty =
            DependencyProperty.Register("DayDataItems", typeof(IDictionary<DateTime, object>), typeof(Calendar),
                                        new UIPropertyMetadata(null, DayDataItemsChanged));

        public IDictionary<DateTime, object> DayDataItems
        {
            get { return (IDictionary<DateTime, object>)GetValue(DayDataItemsProperty); }
            set { SetValue(DayDataItemsProperty, value); }
        }

        private static void DayDataItemsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var calendar = (Calendar)d;
            calendar.TryInitDays();
        }

        #endregion

        #region Constructors

        public Calendar()
        {
            CommandBindings.Add(new CommandBinding(NextMonthCommand, NextMonthExecuted));
            CommandBindings.Add(new CommandBinding(PreviousMonthCommand, PreviousMonthExecuted));

            DaysOfWeek = CultureInfo.CurrentUICulture.DateTimeFormat.ShortestDayNames;
        }

        #endregion

        #region Binding Event Handlers

        /// <summary>
        /// Steps back one month and resets the day to 1. For example, 15 Jan 2020 gives 1 Dec 2019;
        /// any other month just drops by one. The month change makes DateChanged rebuild the grid,
        /// which already selects the day, and the call below selects it again.
        /// </summary>
        private void PreviousMonthExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            int year = Date.Year;
            int month = Date.Month;
            int previousMonth = month == 1 ? 12 : month - 1;
            year = month == 1 ? year - 1 : year;
            Date = new DateTime(year, previousMonth, 1);
            UpdateSelectedDay();
            // Handled stops the command from routing further up the tree.
            e.Handled = true;
        }

        private void NextMonthExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // AddMonths keeps the day where it can and clamps it to the new month's length, so 31
            // Jan moves to the last day of February. Unlike PreviousMonthExecuted, the day is not
            // reset to 1.
            Date = Date.AddMonths(1);
            UpdateSelectedDay();
            e.Handled = true;
        }

        private void DayClick(object sender, RoutedEventArgs e)
        {
            // Click comes from a CalendarDay, so OriginalSource is that day. Clicking a day of the
            // previous or next month changes the month, so Date's callback rebuilds the grid
            // around it.
            var calendarDay = (CalendarDay)e.OriginalSource;
            Date = calendarDay.Date;
            UpdateSelectedDay();
            e.Handled = true;
        }

        #endregion

        #region Initialization

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // The as cast leaves daysPanel null when the template has no such part or the part is
            // not a Panel. TryInitDays and UpdateSelectedDay then do nothing.
            daysPanel = GetTemplateChild("PART_DaysPanel") as Panel;
            TryInitDays();
        }

        private void DateChanged(DateTime oldDate, DateTime newDate)
        {
            // Month or year changed: rebuild, and the rebuild also selects the day.
            if (newDate.Year != oldDate.Year || newDate.Month != oldDate.Month)
            {
                TryInitDays();
                return;
            }

            // Same month, other day: only the highlight moves. A change only in time of day does
            // neither.
            if (newDate.Year == oldDate.Year && newDate.Month == oldDate.Month
                && newDate.Day != oldDate.Day)
            {
                UpdateSelectedDay();
            }
        }

        public void TryInitDays()
        {
            // Skipped in the designer and until a template has supplied the panel; OnApplyTemplate
            // calls this again once the panel exists.
            if (daysPanel != null && !DesignerProperties.GetIsInDesignMode(this))
            {
                // Every rebuild discards all existing day buttons and creates 42 new ones.
                daysPanel.Children.Clear();

                // Calculate correct indent for first week, using standalone DateTime trivial methods.
                DateTimeFormatInfo dtfi = CultureInfo.CurrentUICulture.DateTimeFormat;

                int year = Date.Year;
                int month = Date.Month;
                int previousMonth = month == 1 ? 12 : month - 1;
                int previousYear = month == 1 ? year - 1 : year;
                int previousMonthLength = DateTime.DaysInMonth(previousYear, previousMonth);
                DayOfWeek firstDayOfWeek = dtfi.FirstDayOfWeek;
                DayOfWeek dayOfWeek = new DateTime(year, month, 1).DayOfWeek;
                int indent = 7;
                // indent is the count of previous-month days in the first row. Example: the month
                // starts on a Wednesday (3) and weeks start on a Monday (1), so (3 - 1 + 7) % 7 =
                // 2, and the row begins with the previous month's last two days. When the month
                // starts on the first weekday the formula would give 0, so the preset 7 fills the
                // whole first row with the previous month instead.
                if (dayOfWeek != firstDayOfWeek)
                {
                    indent = ((int)dayOfWeek - (int)firstDayOfWeek + 7) % 7;
                }
                // DateTime of 1st day of first week of the 6x7 DateTime boundary.
                DateTime boundaryDate = new DateTime(previousYear, previousMonth, previousMonthLength - indent + 1);
                // As soon as there are 6x7 = 42 days.
                for (int i = 0; i < 42; i++)
                {
                    // indent is at most 7 and a month has at most 31 days, so the month ends
                    // within the first 38 cells. Every day of Date's month is therefore in the
                    // grid, which UpdateSelectedDay relies on.
                    DateTime dayDate = boundaryDate.AddDays(i);

                    object dataItem = null;
                    // boundaryDate is midnight, so dayDate equals dayDate.Date and the indexer
                    // reads the same key that was checked.
                    if (DayDataItems != null && DayDataItems.ContainsKey(dayDate.Date))
                    {
                        dataItem = DayDataItems[dayDate];
                    }

                    // The 42 days span at most three months, each with a different month number.
                    // So comparing Month alone separates the displayed month's days from the
                    // others.
                    var calendarDay = new CalendarDay
                    {
                        Date = dayDate,
                        Style = DayStyle,
                        IsBelongsToSelectedMonth = dayDate.Month == Date.Month,
                        IsToday = dayDate.Date == Today.Date,
                        IsPreviewed = dayDate.Date == PreviewedDay.Date,
                        DataContext = dataItem
                    };
                    calendarDay.Click += DayClick;
                    daysPanel.Children.Add(calendarDay);
                }
                UpdateSelectedDay();
            }
        }

        #endregion

        #region Child Elements and Selection Helpers

        private Panel daysPanel;
        /// <summary>
        /// Holds the button last marked selected. After a rebuild it refers to a removed button,
        /// and clearing its flag then has no visible effect.
        /// </summary>
        private CalendarDay selectedDay;

        /// <summary>
        /// Clears the old selection, then sets Selector.IsSelected on the button whose date equals
        /// Date's date; a day style can trigger on that attached property. Cast assumes the panel
        /// holds only CalendarDay buttons, as TryInitDays fills it. First throws when no button has
        /// that date.
        /// </summary>
        private void UpdateSelectedDay()
        {
            if (daysPanel == null)
            {
                return;
            }
            if (selectedDay != null)
            {
                Selector.SetIsSelected(selectedDay, false);
            }
            CalendarDay calendarDay = daysPanel.Children.Cast<CalendarDay>().First(a => a.Date.Date == Date.Date);
            Selector.SetIsSelected(calendarDay, true);
            selectedDay = calendarDay;
        }

        #endregion

        #region Event Attaching Implementation

        public CalendarDay GetDayByDate(DateTime date)
        {
            return null;
        }

        #endregion
    }

    /// <summary>
    /// A day button whose properties Calendar.TryInitDays sets once, for the day style or template
    /// to show as state. Its clicks are handled by Calendar.DayClick.
    /// </summary>
    public class CalendarDay : Button
    {
        public static readonly DependencyProperty DateProperty = DependencyProperty.Register(
            "Date", typeof(DateTime), typeof(CalendarDay), new UIPropertyMetadata());

        public DateTime Date
        {
            get { return (DateTime)GetValue(DateProperty); }
            set { SetValue(DateProperty, value); }
        }

        public static readonly DependencyProperty IsTodayProperty = DependencyProperty.Register(
            "IsToday", typeof(bool), typeof(CalendarDay), new UIPropertyMetadata(false));

        public bool IsToday
        {
            get { return (bool)GetValue(IsTodayProperty); }
            set { SetValue(IsTodayProperty, value); }
        }

        public static readonly DependencyProperty IsPreviewedProperty = DependencyProperty.Register(
            "IsPreviewed", typeof(bool), typeof(CalendarDay), new UIPropertyMetadata(false));

        public bool IsPreviewed
        {
            get { return (bool)GetValue(IsPreviewedProperty); }
            set { SetValue(IsPreviewedProperty, value); }
        }

        public static readonly DependencyProperty IsBelongsToSelectedMonthProperty = DependencyProperty.Register(
            "IsBelongsToSelectedMonth", typeof(bool), typeof(CalendarDay), new UIPropertyMetadata(false));

        public bool IsBelongsToSelectedMonth
        {
            get { return (bool)GetValue(IsBelongsToSelectedMonthProperty); }
            set { SetValue(IsBelongsToSelectedMonthProperty, value); }
        }
    }
}
