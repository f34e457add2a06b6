/*
 * Base class for chart controls that belong to a ChartContainer. When the Container property
 * changes, the chart is first removed from the old container's Charts list. The virtual
 * ContainerChanged hook then registers it with the new container, and subclasses may override that
 * hook.
 */
using System.Windows;
using System.Windows.Controls;

using org.belraro.engine.ui.uicommon.models.monitor;

namespace UI.WPFClient
{
    public abstract class Chart : Control
    {
        public static readonly DependencyProperty ContainerProperty =
            DependencyProperty.Register("Container", typeof(ChartContainer), typeof(Chart), new UIPropertyMetadata(null, ContainerChanged));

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

        protected virtual void ContainerChanged()
        {
            // Setting Container to null only detaches the chart. No registration follows.
            if (Container != null)
            {
                Container.RegisterChart(this);
            }
        }

        protected Chart()
        {
        }
    }
}
