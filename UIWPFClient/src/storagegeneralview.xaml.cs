/*
 * View derived from ViewBase whose code-behind only loads its XAML layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace UI.WPFClient
{
    public partial class StorageGeneralView : ViewBase
    {
        public StorageGeneralView()
        {
            InitializeComponent();
        }
    }
}
