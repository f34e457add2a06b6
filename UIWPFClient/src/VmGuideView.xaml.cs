using System.Windows;
using System.Windows.Controls;

namespace UI.WPFClient
{
    /// <summary>
    /// Interaction logic for VmGuideView.xaml
    /// </summary>
    public partial class VmGuideView : WindowView
    {
        /// <summary>
        /// Guide window; all content comes from its XAML and assigned model.
        /// </summary>
        public VmGuideView()
        {
            InitializeComponent();
        }
    }
}
