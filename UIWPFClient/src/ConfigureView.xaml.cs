namespace UI.WPFClient
{
    /// <summary>
    /// Dialog of RoleListModel (written: the views open it through WindowManager; no part held this view).
    /// </summary>
    public partial class ConfigureView : WindowView
    {
        public ConfigureView()
        {
            InitializeComponent();
        }
    }
}
