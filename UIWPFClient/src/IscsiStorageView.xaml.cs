namespace UI.WPFClient
{
    /// <summary>
    /// View of IscsiStorageModel (written: ModelToViewConverter shows it; no part held this view).
    /// </summary>
    public partial class IscsiStorageView : ViewBase
    {
        public IscsiStorageView()
        {
            InitializeComponent();
        }
    }
}
