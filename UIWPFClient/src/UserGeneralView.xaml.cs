namespace UI.WPFClient
{
    /// <summary>
    /// View of UserGeneralModel (written: ModelToViewConverter shows it; no part held this view).
    /// </summary>
    public partial class UserGeneralView : ViewBase
    {
        public UserGeneralView()
        {
            InitializeComponent();
        }
    }
}
