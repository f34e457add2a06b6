namespace UI.WPFClient
{
    /// <summary>
    /// Dialog of AdElementListModel (written: the views open it through WindowManager; no part held this view).
    /// </summary>
    public partial class FindUserView : WindowView
    {
        public FindUserView()
        {
            InitializeComponent();
        }
    }
}
