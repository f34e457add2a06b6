namespace UI.WPFClient
{
    /// <summary>
    /// Dialog of StorageListModel (written: the views open it through WindowManager; no part held this view).
    /// </summary>
    public partial class FindMultipleStorageView : WindowView
    {
        public FindMultipleStorageView()
        {
            InitializeComponent();
        }
    }
}
