/*
 * Base control for charts that keeps Container and the container's Charts list in step. On a
 * change of Container, the chart is removed from the old container and, through the overridable
 * ContainerChanged, registered with the new one.
 */
using System.Windows;
using System.Windows.Controls;

namespace UI.WPFClient
{
    public abstract class Chart : Control
    {
        public static readonly DependencyProperty ContainerProperty = DependencyProperty.Register(
            "Container",
            typeof(ChartContainer),
            typeof(Chart),
            new UIPropertyMetadata(null, ContainerChanged));

        public ChartContainer Container
        {
            get { return (ChartContainer)GetValue(ContainerProperty); }
            set { SetValue(ContainerProperty, value); }
        }

        private static void ContainerChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var chart = (Chart)d;
            // The chart leaves the container it had before.
            if (e.OldValue != null)
            {
                ((ChartContainer)e.OldValue).Charts.Remove(chart);
            }
            chart.ContainerChanged();
        }

        /// <summary>
        /// Overrides should call this base method, or the chart is removed from its old container
        /// and never registered with the new one.
        /// </summary>
        protected virtual void ContainerChanged()
        {
            if (Container != null)
            {
                Container.RegisterChart(this);
            }
        }
    }
}
