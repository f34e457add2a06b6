namespace UI.WPFClient
{
    /// <summary>
    /// Dialog (written: WPFBusyIndicator opens it while the frontend is busy; no part held this view).
    /// </summary>
    public partial class InfiniteProgressView : WindowView
    {
        public InfiniteProgressView()
        {
            InitializeComponent();
        }
    }
}
