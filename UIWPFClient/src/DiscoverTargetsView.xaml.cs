namespace UI.WPFClient
{
    /// <summary>
    /// Dialog of DiscoverTargetsModel (written: the views open it through WindowManager; no part held this view).
    /// </summary>
    public partial class DiscoverTargetsView : WindowView
    {
        public DiscoverTargetsView()
        {
            InitializeComponent();
        }
    }
}
