namespace UI.WPFClient
{
    /// <summary>
    /// Interaction logic for ClusterView.xaml
    /// </summary>
    public partial class ClusterView : WindowView
    {
        /// <summary>
        /// Loads the XAML only; the model is set by whoever opens this window.
        /// </summary>
        public ClusterView()
        {
            InitializeComponent();
        }
    }
}
