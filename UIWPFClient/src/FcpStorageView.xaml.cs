namespace UI.WPFClient
{
    /// <summary>
    /// View of FcpStorageModel (written: ModelToViewConverter shows it; no part held this view).
    /// </summary>
    public partial class FcpStorageView : ViewBase
    {
        public FcpStorageView()
        {
            InitializeComponent();
        }
    }
}
