namespace UI.WPFClient
{
    /// <summary>
    /// Dialog of AboutModel (written: the views open it through WindowManager; no part held this view).
    /// </summary>
    public partial class AboutView : WindowView
    {
        public AboutView()
        {
            InitializeComponent();
        }
    }
}
