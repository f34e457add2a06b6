/*
 * View code-behind deriving from ViewBase rather than WindowView; its constructor only builds its
 * XAML-declared content.
 */
using System.Windows;
using org.belraro.engine.ui.uicommon.models.storage;
using UI.WPFClient;

namespace UI.WPFClient
{
    /// <summary>
    /// Interaction logic for StorageGeneralView.xaml
    /// </summary>
    public partial class StorageGeneralView: ViewBase
    {
        public StorageGeneralView()
        {
            InitializeComponent();
        }
    }
}
