namespace UI.WPFClient
{
    /// <summary>
    /// Dialog of VmModel (written: the views open it through WindowManager; no part held this view).
    /// </summary>
    public partial class DesktopView : WindowView
    {
        public DesktopView()
        {
            InitializeComponent();
        }
    }
}
