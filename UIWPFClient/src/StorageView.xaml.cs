namespace UI.WPFClient
{
    /// <summary>
    /// Interaction logic for StorageView.xaml
    /// </summary>
    public partial class StorageView : WindowView
    {
        /// <summary>
        /// Base is WindowView, so the XAML root element must be local:WindowView too, or the
        /// partial class parts conflict.
        /// </summary>
        public StorageView()
        {
            InitializeComponent();
        }
    }
}
