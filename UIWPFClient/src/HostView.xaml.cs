using System.Windows;
using System.Windows.Controls;

namespace UI.WPFClient
{
    /// <summary>
    /// Interaction logic for HostView.xaml
    /// </summary>
    public partial class HostView : WindowView
    {
        /// <summary>
        /// Dialog for a host's address and power-management fields; its model is set by whoever
        /// opens it.
        /// </summary>
        public HostView()
        {
            this.InitializeComponent();
        }
    }
}
