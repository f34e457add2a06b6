namespace UI.WPFClient
{
    /// <summary>
    /// Interaction logic for DataCenterView.xaml
    /// </summary>
    public partial class DataCenterView : WindowView
    {
        /// <summary>
        /// Loads the XAML only; the model is set by whoever opens this window.
        /// </summary>
        public DataCenterView()
        {
            InitializeComponent();
        }
    }
}
