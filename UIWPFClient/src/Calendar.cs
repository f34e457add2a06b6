/*
 * Builds a Windows-style month calendar as a control that fills the template's PART_DaysPanel with
 * 42 CalendarDay buttons, six weeks starting from the week that holds the 1st of Date's month. A
 * change of Date, a click on a day, or the next and previous month commands all funnel into Date;
 * a different month then rebuilds the grid through TryInitDays, while a different day in the same
 * month only moves the selection. UpdateSelectedDay keeps exactly one button marked with
 * Selector.IsSelected and relies on the grid already being built.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

using System.ComponentModel;

namespace UI.WPFClient
{
	/// <summary>
	/// Represent a date picker (calendar). It's look like
	/// a Calendar from Windows forms.
	/// </summary>
	[TemplatePart(Type = typeof(Panel), Name = "PART_DaysPanel")]
	public class Calendar : Control
	{
		public static RoutedCommand NextMonthCommand = new RoutedCommand("NextMonth", typeof(Calendar));
		public static RoutedCommand PreviousMonthCommand = new RoutedCommand("PreviousMonth", typeof(Calendar));

		/// <summary>
		/// The DateTime.Now default is read once, when the property is registered, so an unset
		/// calendar shows the time the type was first loaded.
		/// </summary>
		public static readonly DependencyProperty DateProperty = DependencyProperty.Register(
			"Date", typeof(DateTime), typeof(Calendar),
			new UIPropertyMetadata(DateTime.Now, DateChanged));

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


		public static readonly DependencyProperty MaxDateProperty = DependencyProperty.Register(
			"MaxDate", typeof(DateTime), typeof(Calendar),
			new UIPropertyMetadata());

		public DateTime MaxDate
		{
			get { return (DateTime)GetValue(MaxDateProperty); }
			set { SetValue(MaxDateProperty, value); }
		}

		public static readonly DependencyProperty MinDateProperty = DependencyProperty.Register(
			"MinDate", typeof(DateTime), typeof(Calendar),
			new UIPropertyMetadata());

		public DateTime MinDate
		{
			get { return (DateTime)GetValue(MinDateProperty); }
			set { SetValue(MinDateProperty, value); }
		}



		/// <summary>
		/// Today and PreviewedDay have no change callback and are read only while the grid is
		/// built, so a later change shows only after the next rebuild.
		/// </summary>
		public static readonly DependencyProperty TodayProperty = DependencyProperty.Register(
			"Today", typeof(DateTime), typeof(Calendar),
			new UIPropertyMetadata());

		public DateTime Today
		{
			get { return (DateTime)GetValue(TodayProperty); }
			set { SetValue(TodayProperty, value); }
		}

		public static readonly DependencyProperty PreviewedDayProperty = DependencyProperty.Register(
			"PreviewedDay", typeof(DateTime), typeof(Calendar),
			new UIPropertyMetadata());

		public DateTime PreviewedDay
		{
			get { return (DateTime)GetValue(PreviewedDayProperty); }
			set { SetValue(PreviewedDayProperty, value); }
		}

		public static readonly DependencyProperty DaysOfWeekProperty = DependencyProperty.Register(
			"DaysOfWeek", typeof(IEnumerable), typeof(Calendar),
			new UIPropertyMetadata(null));

		public IEnumerable DaysOfWeek
		{
			get { return (IEnumerable)GetValue(DaysOfWeekProperty); }
			set { SetValue(DaysOfWeekProperty, value); }
		}

		public static readonly DependencyProperty DayStyleProperty = DependencyProperty.Register(
			"DayStyle", typeof(Style), typeof(Calendar),
			new UIPropertyMetadata(null));

		public Style DayStyle
		{
			get { return (Style)GetValue(DayStyleProperty); }
			set { SetValue(DayStyleProperty, value); }
		}


		/// <summary>
		/// Only assigning a different dictionary rebuilds the grid; adding or removing entries in
		/// the current one does not.
		/// </summary>
		public static readonly DependencyProperty DayDataItemsProperty = DependencyProperty.Register(
			"DayDataItems", typeof(IDictionary<DateTime, object>), typeof(Calendar),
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


		public Calendar()
		{
			CommandBindings.Add(new CommandBinding(NextMonthCommand, NextMonthExecuted));
			CommandBindings.Add(new CommandBinding(PreviousMonthCommand, PreviousMonthExecuted));

			// Day names are taken from the current UI culture once, at construction.
			DaysOfWeek = CultureInfo.CurrentUICulture.DateTimeFormat.ShortestDayNames;
		}

		private void PreviousMonthExecuted(object sender, ExecutedRoutedEventArgs e)
		{
			var prevYear = Date.Year;
			var prevMonth = Date.Month;

			// Moves to day 1 of the previous month, so the day can never exceed a shorter month;
			// January wraps to December of the previous year.
			var nextMonth = prevMonth == 1 ? 12 : prevMonth - 1;
			var nextYear = prevMonth == 1 ? prevYear - 1 : prevYear;

			Date = new DateTime(nextYear, nextMonth, 1);

			UpdateSelectedDay();

			e.Handled = true;
		}

		private void NextMonthExecuted(object sender, ExecutedRoutedEventArgs e)
		{
			// AddMonths clamps the day to the new month's length, so 31 January becomes 28 or 29
			// February.
			Date = Date.AddMonths(1);

			UpdateSelectedDay();

			e.Handled = true;
		}

		private void DayClick(object sender, RoutedEventArgs e)
		{
			// Picking a day from a neighbouring month moves Date into that month, and the change
			// callback rebuilds the grid.
			var clickedDay = (CalendarDay)e.OriginalSource;

			Date = clickedDay.Date;

			// Clicking the date already selected leaves Date unchanged and raises no callback, so
			// the selection is refreshed here.
			UpdateSelectedDay();

			e.Handled = true;
		}


		private Panel daysPanel;
		private CalendarDay selectedDay;

		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			// A missing or non-Panel part gives null, and TryInitDays then does nothing.
			daysPanel = GetTemplateChild("PART_DaysPanel") as Panel;

			TryInitDays();
		}

		private void DateChanged(DateTime oldDate, DateTime newDate)
		{
			// A change of time alone, with the same date, does nothing.
			if (newDate.Year != oldDate.Year || newDate.Month != oldDate.Month)
			{
				TryInitDays();

				return;
			}

			if (newDate.Year == oldDate.Year && newDate.Month == oldDate.Month && newDate.Day != oldDate.Day)
				UpdateSelectedDay();
		}

		public void TryInitDays()
		{
			// Every call rebuilds all day buttons from scratch.
			if (daysPanel != null && !DesignerProperties.GetIsInDesignMode(this))
			{
				daysPanel.Children.Clear();

				var formatInfo = CultureInfo.CurrentUICulture.DateTimeFormat;

				var selectedMonthFirstDayYear = Date.Year;
				var selectedMonthFirstDayMonth = Date.Month;

				var prevMonthYear = selectedMonthFirstDayMonth == 1
				                    	? selectedMonthFirstDayYear - 1 : selectedMonthFirstDayYear;

				var prevMonth = selectedMonthFirstDayMonth == 1
				                	? 12 : selectedMonthFirstDayMonth - 1;

				var prevMonthLastDate = DateTime.DaysInMonth(prevMonthYear, prevMonth);

				var formatFirstDayOfWeek = formatInfo.FirstDayOfWeek;
				var firstDayOfWeek = new DateTime(selectedMonthFirstDayYear, selectedMonthFirstDayMonth, 1).DayOfWeek;

				// When the 1st falls on the first weekday, a full row of the previous month is
				// shown instead of none.
				var daysNumInFirstWeek = 7;

				// With weeks starting Sunday (0) and the 1st on a Wednesday (3), this gives (3 - 0
				// + 7) % 7 = 3, so after a 31-day month the grid starts on day 31 - 3 + 1 = 29.
				if (firstDayOfWeek != formatFirstDayOfWeek)
					daysNumInFirstWeek = ((int)firstDayOfWeek - (int)formatFirstDayOfWeek + 7) % 7;

				var index = prevMonthLastDate - daysNumInFirstWeek + 1;

				var date = new DateTime(prevMonthYear, prevMonth, index);

				// At most 7 leading days plus at most 31 month days fit in 42 cells, so the whole
				// month, including Date's day, is always present.
				for (var i = 0; i < 42; i++)
				{
					var currDate = date.AddDays(i);

					object dataItem = null;
					
					// Cell dates carry no time part, so dictionary keys match only when they are
					// midnight values.
					if (DayDataItems != null && DayDataItems.ContainsKey(currDate.Date))
						dataItem = DayDataItems[currDate];

					// Comparing months alone is enough, since 42 days span at most three
					// consecutive months.
					var day = new CalendarDay
					          	{
					          		Date = currDate,
					          		Style = DayStyle,
					          		IsBelongsToSelectedMonth = currDate.Month == Date.Month,
					          		IsToday = currDate.Date == Today.Date,
									IsPreviewed = currDate.Date == PreviewedDay.Date,
					          		DataContext = dataItem
					          	};

					day.Click += DayClick;

					daysPanel.Children.Add(day);
				}

				// Clear removed the previously selected button, so the day matching Date is
				// selected again in the new grid.
				UpdateSelectedDay();
			}
		}

		private void UpdateSelectedDay()
		{
			if (daysPanel == null)
				return;

			if (selectedDay != null)
				Selector.SetIsSelected(selectedDay, false);

			// First throws if no button holds Date's day, so this must run only after the grid for
			// Date's month is built.
			var found = daysPanel.Children.Cast<CalendarDay>().First(a => a.Date.Date == Date.Date);

			Selector.SetIsSelected(found, true);
			
			selectedDay = found;
		}

		public CalendarDay GetDayByDate(DateTime date)
		{
			return default(CalendarDay);
		}
	}
}
