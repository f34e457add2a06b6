namespace UI.WPFClient
{
    /// <summary>
    /// Dialog of RoleModel (written: the views open it through WindowManager; no part held this view).
    /// </summary>
    public partial class RoleView : WindowView
    {
        public RoleView()
        {
            InitializeComponent();
        }
    }
}
