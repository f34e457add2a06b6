namespace UI.WPFClient
{
    /// <summary>
    /// Dialog of ImportVmModel (written: the views open it through WindowManager; no part held this view).
    /// </summary>
    public partial class ImportVmView : WindowView
    {
        public ImportVmView()
        {
            InitializeComponent();
        }
    }
}
