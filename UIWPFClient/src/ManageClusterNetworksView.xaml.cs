namespace UI.WPFClient
{
    /// <summary>
    /// Interaction logic for ManageClusterNetworksView.xaml
    /// </summary>
    public partial class ManageClusterNetworksView : WindowView
    {
        /// <summary>
        /// Loads the XAML only; the model is set by whoever opens this window.
        /// </summary>
        public ManageClusterNetworksView()
        {
            InitializeComponent();
        }
    }
}
