/*
 * Code-behind for a list view whose constructor only loads its XAML-defined component.
 */
using System.Windows.Controls;

namespace UI.WPFClient
{
    public partial class ClusterHostListView : ListView
    {
        public ClusterHostListView()
        {
            InitializeComponent();
        }
    }
}
