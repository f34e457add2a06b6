namespace UI.WPFClient
{
    /// <summary>
    /// Dialog of MigrateModel (written: the views open it through WindowManager; no part held this view).
    /// </summary>
    public partial class MigrateView : WindowView
    {
        public MigrateView()
        {
            InitializeComponent();
        }
    }
}
