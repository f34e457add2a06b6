/*
 * Defines the building blocks of a chart axis: a tick that pairs a value with its position, and an
 * abstract axis control. The axis holds its range and tick settings as dependency properties, plus
 * the list of ticks to display. Changing Minimum, Maximum, TickInterval or TickCount calls a
 * matching protected virtual hook, and each hook does nothing in this base class. A concrete axis
 * overrides these hooks to rebuild Ticks and implements CalculatePosition to map a data value onto
 * the axis.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace UI.WPFClient
{
    /// <summary>
    /// A single tick mark. It is a DependencyObject so that templates can bind to its Position and
    /// Value.
    /// </summary>
    public class ChartAxisTick : DependencyObject
    {
        /// <summary>
        /// Registered without metadata, so Position defaults to 0.0.
        /// </summary>
        public static readonly DependencyProperty PositionProperty =
            DependencyProperty.Register("Position", typeof(double), typeof(ChartAxisTick));

        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(object), typeof(ChartAxisTick), new UIPropertyMetadata(null, null));

        public double Position
        {
            get { return (double)GetValue(PositionProperty); }
            set { SetValue(PositionProperty, value); }
        }

        public object Value
        {
            get { return GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }
    }

    public abstract class ChartAxis : Control
    {
        /// <summary>
        /// Typed as object, so an axis can hold numbers, dates or other values. Interpreting the
        /// value is left to the subclass.
        /// </summary>
        public static readonly DependencyProperty MinimumProperty =
            DependencyProperty.Register("Minimum", typeof(object), typeof(ChartAxis), new UIPropertyMetadata(null, MinimumChanged));

        public static readonly DependencyProperty MaximumProperty =
            DependencyProperty.Register("Maximum", typeof(object), typeof(ChartAxis), new UIPropertyMetadata(null, MaximumChanged));

        /// <summary>
        /// Also typed as object, because a suitable step depends on the axis type, for example a
        /// number or a time span.
        /// </summary>
        public static readonly DependencyProperty TickIntervalProperty =
            DependencyProperty.Register("TickInterval", typeof(object), typeof(ChartAxis), new UIPropertyMetadata(null, TickIntervalChanged));

        /// <summary>
        /// Defaults to 0. Like every other setting here, a change only reaches the subclass through
        /// TickCountChanged.
        /// </summary>
        public static readonly DependencyProperty TickCountProperty =
            DependencyProperty.Register("TickCount", typeof(int), typeof(ChartAxis), new UIPropertyMetadata(0, TickCountChanged));

        /// <summary>
        /// Has no change callback. Whoever computes the ticks assigns a new sequence, and templates
        /// that bind to it are updated through the dependency property.
        /// </summary>
        public static readonly DependencyProperty TicksProperty =
            DependencyProperty.Register("Ticks", typeof(IEnumerable<ChartAxisTick>), typeof(ChartAxis), new UIPropertyMetadata(null, null));

        public object Minimum
        {
            get { return GetValue(MinimumProperty); }
            set { SetValue(MinimumProperty, value); }
        }

        private static void MinimumChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var axis = (ChartAxis)d;
            axis.MinimumChanged();
        }

        public object Maximum
        {
            get { return GetValue(MaximumProperty); }
            set { SetValue(MaximumProperty, value); }
        }

        private static void MaximumChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var axis = (ChartAxis)d;
            axis.MaximumChanged();
        }

        public object TickInterval
        {
            get { return GetValue(TickIntervalProperty); }
            set { SetValue(TickIntervalProperty, value); }
        }

        private static void TickIntervalChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var axis = (ChartAxis)d;
            axis.TickIntervalChanged();
        }

        public int TickCount
        {
            get { return (int)GetValue(TickCountProperty); }
            set { SetValue(TickCountProperty, value); }
        }

        private static void TickCountChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var axis = (ChartAxis)d;
            axis.TickCountChanged();
        }

        public IEnumerable<ChartAxisTick> Ticks
        {
            get { return (IEnumerable<ChartAxisTick>)GetValue(TicksProperty); }
            set { SetValue(TicksProperty, value); }
        }

        /// <summary>
        /// Empty hook, called from the static callback each time Minimum changes. Overrides usually
        /// recompute Ticks.
        /// </summary>
        protected virtual void MinimumChanged()
        {
        }

        protected virtual void MaximumChanged()
        {
        }

        protected virtual void TickIntervalChanged()
        {
        }

        protected virtual void TickCountChanged()
        {
        }

        /// <summary>
        /// Converts a value within the axis range into a position along the axis. Each concrete
        /// axis decides the units and the mapping.
        /// </summary>
        public abstract double CalculatePosition(object value);

        protected ChartAxis()
        {
        }
    }
}
