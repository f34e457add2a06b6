namespace UI.WPFClient
{
    /// <summary>
    /// Interaction logic for UserGroupListView.xaml
    /// </summary>
    public partial class UserGroupListView : ListView
    {
        /// <summary>
        /// Loads the XAML only; the model is set by whoever creates this view.
        /// </summary>
        public UserGroupListView()
        {
            InitializeComponent();
        }
    }
}
