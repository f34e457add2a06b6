using System.Collections.Generic;
using System.Windows.Controls;

namespace UI.WPFClient
{
    /// <summary>
    /// Holds the charts drawn together in one place; a Chart registers itself when its Container is
    /// set (written: Chart uses it; no file declared it).
    /// </summary>
    public class ChartContainer : ContentControl
    {
        private readonly List<Chart> charts = new List<Chart>();

        public IList<Chart> Charts
        {
            get { return charts; }
        }

        public void RegisterChart(Chart chart)
        {
            if (!charts.Contains(chart))
                charts.Add(chart);
        }
    }
}
