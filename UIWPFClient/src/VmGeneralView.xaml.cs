namespace UI.WPFClient
{
    /// <summary>
    /// View of VmGeneralModel (written: ModelToViewConverter shows it; no part held this view).
    /// </summary>
    public partial class VmGeneralView : ViewBase
    {
        public VmGeneralView()
        {
            InitializeComponent();
        }
    }
}
