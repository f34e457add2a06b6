namespace UI.WPFClient
{
    /// <summary>
    /// View of PoolGeneralModel (written: ModelToViewConverter shows it; no part held this view).
    /// </summary>
    public partial class PoolGeneralView : ViewBase
    {
        public PoolGeneralView()
        {
            InitializeComponent();
        }
    }
}
