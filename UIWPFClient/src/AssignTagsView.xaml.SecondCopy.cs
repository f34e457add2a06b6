/*
 * Window code-behind whose constructor only builds its XAML-declared content.
 */
using org.belraro.engine.ui.uicommon.models.tags;

namespace UI.WPFClient
{
    public partial class AssignTagsView : WindowView
    {
        public AssignTagsView()
        {
            InitializeComponent();
        }
    }
}
