namespace UI.WPFClient
{
    /// <summary>
    /// View of TemplateGeneralModel (written: ModelToViewConverter shows it; no part held this view).
    /// </summary>
    public partial class TemplateGeneralView : ViewBase
    {
        public TemplateGeneralView()
        {
            InitializeComponent();
        }
    }
}
