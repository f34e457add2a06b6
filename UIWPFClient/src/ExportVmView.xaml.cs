namespace UI.WPFClient
{
    /// <summary>
    /// Dialog of ExportVmModel (written: the views open it through WindowManager; no part held this view).
    /// </summary>
    public partial class ExportVmView : WindowView
    {
        public ExportVmView()
        {
            InitializeComponent();
        }
    }
}
