namespace UI.WPFClient
{
    /// <summary>
    /// View of LoginModel (written: ModelToViewConverter shows it; no part held this view).
    /// </summary>
    public partial class LoginView : ViewBase
    {
        public LoginView()
        {
            InitializeComponent();
        }
    }
}
