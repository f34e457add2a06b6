/*
 * A button that stands for one day cell of a calendar. It holds four dependency properties that
 * templates or an owning calendar can bind and style against: the date, and flags for today,
 * previewed, and inside the selected month. It has no logic of its own, and every value is set
 * from outside.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace UI.WPFClient
{
	/// <summary>
	/// Represent a calendar day for the Calendar control.
	/// </summary>
	public class CalendarDay : Button
	{
		/// <summary>
		/// Registered without a default value, so an unset day reports default(DateTime), the
		/// minimum date, rather than the current date.
		/// </summary>
		public static readonly DependencyProperty DateProperty = DependencyProperty.Register(
			"Date", typeof(DateTime), typeof(CalendarDay),
			new UIPropertyMetadata());

		public DateTime Date
		{
			get { return (DateTime)GetValue(DateProperty); }
			set { SetValue(DateProperty, value); }
		}

		public static readonly DependencyProperty IsTodayProperty = DependencyProperty.Register(
			"IsToday", typeof(bool), typeof(CalendarDay),
			new UIPropertyMetadata(false));

		public bool IsToday
		{
			get { return (bool)GetValue(IsTodayProperty); }
			set { SetValue(IsTodayProperty, value); }
		}


		public static readonly DependencyProperty IsPreviewedProperty = DependencyProperty.Register(
			"IsPreviewed", typeof(bool), typeof(CalendarDay),
			new UIPropertyMetadata(false));

		public bool IsPreviewed
		{
			get { return (bool)GetValue(IsPreviewedProperty); }
			set { SetValue(IsPreviewedProperty, value); }
		}

		/// <summary>
		/// Defaults to false, so a newly created day counts as outside the selected month until a
		/// caller sets it.
		/// </summary>
		public static readonly DependencyProperty IsBelongsToSelectedMonthProperty = DependencyProperty.Register(
			"IsBelongsToSelectedMonth", typeof(bool), typeof(CalendarDay),
			new UIPropertyMetadata(false));

		public bool IsBelongsToSelectedMonth
		{
			get { return (bool)GetValue(IsBelongsToSelectedMonthProperty); }
			set { SetValue(IsBelongsToSelectedMonthProperty, value); }
		}
	}
}
