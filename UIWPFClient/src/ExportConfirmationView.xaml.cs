namespace UI.WPFClient
{
    /// <summary>
    /// Dialog of ConfirmationModel (written: the views open it through WindowManager; no part held this view).
    /// </summary>
    public partial class ExportConfirmationView : WindowView
    {
        public ExportConfirmationView()
        {
            InitializeComponent();
        }
    }
}
