namespace UI.WPFClient
{
    /// <summary>
    /// Dialog of InstallModel (written: the views open it through WindowManager; no part held this view).
    /// </summary>
    public partial class InstallView : WindowView
    {
        public InstallView()
        {
            InitializeComponent();
        }
    }
}
