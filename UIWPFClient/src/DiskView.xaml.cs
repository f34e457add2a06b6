namespace UI.WPFClient
{
    /// <summary>
    /// Dialog of DiskModel (written: the views open it through WindowManager; no part held this view).
    /// </summary>
    public partial class DiskView : WindowView
    {
        public DiskView()
        {
            InitializeComponent();
        }
    }
}
