namespace UI.WPFClient
{
    /// <summary>
    /// Dialog of VmInterfaceModel (written: the views open it through WindowManager; no part held this view).
    /// </summary>
    public partial class VmInterfaceView : WindowView
    {
        public VmInterfaceView()
        {
            InitializeComponent();
        }
    }
}
