using System.Windows;
using System.Windows.Controls;

namespace UI.WPFClient
{
    /// <summary>
    /// Interaction logic for ConfirmationView.xaml
    /// </summary>
    public partial class ConfirmationView : WindowView
    {
        /// <summary>
        /// Confirmation dialog; list views resolve it and set its Model to the list model's Window.
        /// </summary>
        public ConfirmationView()
        {
            InitializeComponent();
        }
    }
}
