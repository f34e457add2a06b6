namespace UI.WPFClient
{
    /// <summary>
    /// View of NfsStorageModel (written: ModelToViewConverter shows it; no part held this view).
    /// </summary>
    public partial class NfsStorageView : ViewBase
    {
        public NfsStorageView()
        {
            InitializeComponent();
        }
    }
}
