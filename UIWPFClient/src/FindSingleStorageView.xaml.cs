namespace UI.WPFClient
{
    /// <summary>
    /// Interaction logic for FindSingleStorageView.xaml
    /// </summary>
    public partial class FindSingleStorageView : WindowView
    {
        /// <summary>
        /// Loads the XAML only; the model is set by whoever opens this window.
        /// </summary>
        public FindSingleStorageView()
        {
            InitializeComponent();
        }
    }
}
