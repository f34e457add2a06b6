namespace UI.WPFClient
{
    /// <summary>
    /// List (written: ModelToViewConverter shows it; no part held this view).
    /// </summary>
    public partial class DataCenterClusterListView : ListView
    {
        public DataCenterClusterListView()
        {
            InitializeComponent();
        }
    }
}
