namespace UI.WPFClient
{
    /// <summary>
    /// Dialog of ClusterGuideModel (written: the views open it through WindowManager; no part held this view).
    /// </summary>
    public partial class ClusterGuideView : WindowView
    {
        public ClusterGuideView()
        {
            InitializeComponent();
        }
    }
}
