/*
 * Dialog window derived from WindowView whose code-behind only loads its XAML layout.
 */
using System.Windows;
using System.Windows.Controls;


namespace UI.WPFClient
{
    /// <summary>
    /// Interaction logic for AddUserPermissionView.xaml
    /// </summary>
    public partial class AddUserPermissionView : WindowView
    {
        public AddUserPermissionView()
        {
            InitializeComponent();
        }
    }
}
