namespace UI.WPFClient
{
    /// <summary>
    /// Dialog of FindDesktopModel (written: the views open it through WindowManager; no part held this view).
    /// </summary>
    public partial class FindDesktopView : WindowView
    {
        public FindDesktopView()
        {
            InitializeComponent();
        }
    }
}
