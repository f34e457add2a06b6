/*
 * Draws a bar chart by creating one ProgressBar for each series item from BarTemplate and placing
 * the bars on a canvas taken from the control template. BuildShape clears the canvas and rebuilds
 * every bar whenever a non-null series is assigned or the canvas changes size, so the bars always
 * match the canvas's current dimensions. Each bar is as tall as the canvas, and its fill level
 * shows the item's Y value as a percentage of that height, multiplied by ScaleYFactor.
 */
using System;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;

using org.belraro.engine.ui.uicommon.models.monitor;

namespace UI.WPFClient
{
    public class BarChart : Chart
    {
        /// <summary>
        /// Assigning a non-null series redraws the chart at once. Setting it to null leaves the
        /// previous bars on the canvas.
        /// </summary>
        public static readonly DependencyProperty SeriesProperty =
            DependencyProperty.Register("Series", typeof(ChartSeries), typeof(BarChart), new UIPropertyMetadata(null, ChartSeriesChanged));

        /// <summary>
        /// When loaded, this template should produce a ProgressBar. Content of any other type is
        /// skipped, but its slot still advances the x position, so a gap appears where that item
        /// would be.
        /// </summary>
        public static readonly DependencyProperty BarTemplateProperty =
            DependencyProperty.Register("BarTemplate", typeof(DataTemplate), typeof(BarChart), new UIPropertyMetadata(null, null));

        /// <summary>
        /// The PART_Host canvas from the template. It stays null until OnApplyTemplate runs, and
        /// BuildShape returns without drawing while it is null.
        /// </summary>
        Canvas host;

        public ChartSeries Series
        {
            get { return (ChartSeries)GetValue(SeriesProperty); }
            set { SetValue(SeriesProperty, value); }
        }

        private static void ChartSeriesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var chart = (BarChart)d;
            chart.ChartSeriesChanged();
        }

        public DataTemplate BarTemplate
        {
            get { return (DataTemplate)GetValue(BarTemplateProperty); }
            set { SetValue(BarTemplateProperty, value); }
        }

        /// <summary>
        /// Multiplies each bar's computed fill value. It is 1 by default, so a Y of 50 fills half
        /// the bar unless this factor is changed.
        /// </summary>
        public double ScaleYFactor { get; set; }

        public BarChart()
        {
            ScaleYFactor = 1;
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            host = GetTemplateChild("PART_Host") as Canvas;
            // Listening to SizeChanged lets the first layout pass draw the chart, because
            // ActualWidth and ActualHeight are still zero when the template is applied.
            host.SizeChanged += Host_SizeChanged;
        }

        private void Host_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            BuildShape();
        }

        private void ChartSeriesChanged()
        {
            if (Series != null)
            {
                BuildShape();
            }
        }

        private void Items_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            BuildShape();
        }

        private void BuildShape()
        {
            if (host == null || Series == null)
                return;

            // Bars are recreated rather than updated, so nothing set on a previous bar survives a
            // rebuild.
            host.Children.Clear();

            // Divides the canvas width evenly among the items. For example, a width of 300 with 5
            // items gives 60, which the next line caps at 30, while 20 items give 15 each. With no
            // items the division gives an infinite or undefined width, but the loop below then
            // adds no bars.
            double barWidth = host.ActualWidth / (Series.Items?.Count ?? 0);
            barWidth = Math.Min(30, barWidth);

            int i = 0;
            foreach (ChartSeriesModel model in Series.Items ?? new System.Collections.ObjectModel.ObservableCollection<ChartSeriesModel>())
            {
                if (BarTemplate.LoadContent() is ProgressBar bar)
                {
                    bar.DataContext = model;
                    // Y is read as a percentage of the canvas height. With a height of 200 and a Y
                    // of 40 this gives 80, which fills 40% of a bar whose Maximum is 200.
                    double height = host.ActualHeight / 100 * Convert.ToDouble(model.Y);
                    double x = barWidth * i;
                    bar.Maximum = host.ActualHeight;
                    bar.Minimum = 0;
                    bar.Value = height * ScaleYFactor;
                    bar.Width = barWidth;
                    bar.Height = host.ActualHeight;
                    Canvas.SetTop(bar, 0);
                    Canvas.SetBottom(bar, host.ActualHeight);
                    Canvas.SetLeft(bar, x);
                    host.Children.Add(bar);
                }

                // The counter advances for every item, including skipped ones, so each bar's left
                // edge is its index times barWidth.
                i++;
            }
        }
    }
}
