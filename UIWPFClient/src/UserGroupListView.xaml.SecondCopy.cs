/*
 * ListView-derived code-behind whose constructor only builds its XAML-declared content.
 */
using System.Windows;
using System.Windows.Controls;
using org.belraro.engine.ui.uicommon.models.users;
using UI.WPFClient;

namespace UI.WPFClient
{
    public partial class UserGroupListView : ListView
    {
        public UserGroupListView()
        {
            InitializeComponent();
        }
    }
}
