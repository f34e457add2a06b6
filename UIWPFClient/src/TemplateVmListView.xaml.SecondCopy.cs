/*
 * ListView-derived code-behind whose constructor only builds its XAML-declared content.
 */
using System.Windows;
using System.Windows.Controls;
using org.belraro.engine.ui.uicommon.models.templates;
using UI.WPFClient;

namespace UI.WPFClient
{
    public partial class TemplateVmListView : ListView
    {
        public TemplateVmListView()
        {
            InitializeComponent();
        }
    }
}
