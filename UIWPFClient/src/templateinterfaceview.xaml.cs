/*
 * Dialog window derived from WindowView; its constructor only loads the XAML layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace UI.WPFClient
{
    /// <summary>
    /// Interaction logic for TemplateInterfaceView.xaml
    /// </summary>
    public partial class TemplateInterfaceView : WindowView
    {
        public TemplateInterfaceView()
        {
            InitializeComponent();
        }
    }
}
