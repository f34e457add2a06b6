/*
 * Draws a bar chart into the template's PART_Host canvas, one ProgressBar per Series item, each
 * built from BarTemplate. OnApplyTemplate finds the canvas. BuildShape rebuilds every bar when the
 * canvas is resized or a non-null Series is assigned, and does nothing until both the canvas and
 * Series exist.
 */
using System;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using UI.Common;

namespace UI.WPFClient
{
    public class BarChart : Chart
    {
        /// <summary>
        /// Stays null until OnApplyTemplate runs, and BuildShape returns early while it is null.
        /// </summary>
        private Canvas host;

        public static readonly DependencyProperty SeriesProperty =
            DependencyProperty.Register("Series", typeof(ChartSeries), typeof(BarChart),
            new UIPropertyMetadata(null, ChartSeriesChanged));

        public ChartSeries Series
        {
            get { return (ChartSeries)GetValue(SeriesProperty); }
            set { SetValue(SeriesProperty, value); }
        }

        private static void ChartSeriesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var barChart = (BarChart)d;
            barChart.ChartSeriesChanged();
        }

        public static readonly DependencyProperty BarTemplateProperty =
            DependencyProperty.Register("BarTemplate", typeof(DataTemplate), typeof(BarChart), new UIPropertyMetadata((PropertyChangedCallback)null));

        public DataTemplate BarTemplate
        {
            get { return (DataTemplate)GetValue(BarTemplateProperty); }
            set { SetValue(BarTemplateProperty, value); }
        }

        /// <summary>
        /// Multiplies each bar's value and defaults to 1; changing it redraws nothing until the
        /// next rebuild.
        /// </summary>
        public double ScaleYFactor
        {
            get;
            set;
        }

        public BarChart()
        {
            ScaleYFactor = 1;
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // Sizes are zero before layout, so the SizeChanged handler is what lays the bars out
            // with real dimensions.
            host = GetTemplateChild("PART_Host") as Canvas;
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
            {
                return;
            }

            host.Children.Clear();
            // With no items this divides by zero and gives a non-finite width, but the loop below
            // then adds nothing.
            var barWidth = host.ActualWidth / (Series.Items != null ? Series.Items.Count : 0);
            // Max bar width is limited
            barWidth = Math.Min(30, barWidth);
            // For example, a width of 600 with 10 items gives 60, which is capped to 30, so the
            // bars sit at x = 0, 30, 60 and so on.
            var index = 0;

            foreach (var item in Series.Items ?? new System.Collections.Generic.List<ChartSeriesItem>())
            {
                var barChartPart = BarTemplate.LoadContent() as ProgressBar;
                // Template content that is not a ProgressBar is skipped, but index still advances,
                // so its slot stays empty.
                if (barChartPart != null)
                {
                    barChartPart.DataContext = item;

                    // Y is read as a percentage of the canvas height: with a height of 200 and Y =
                    // 50, barHeight is 100, which is half of Maximum.
                    var barHeight = host.ActualHeight / 100 * System.Convert.ToDouble(item.Y);
                    var x = barWidth * index;
                    barChartPart.Maximum = host.ActualHeight;
                    barChartPart.Minimum = 0;
                    barChartPart.Value = barHeight * ScaleYFactor;
                    barChartPart.Width = barWidth;
                    barChartPart.Height = host.ActualHeight;
                    Canvas.SetTop(barChartPart, 0);
                    Canvas.SetBottom(barChartPart, host.ActualHeight);
                    Canvas.SetLeft(barChartPart, x);
                    host.Children.Add(barChartPart);
                }

                index++;
            }
        }
    }
}
