using System.Windows;

namespace UI.WPFClient
{
    /// <summary>
    /// Interaction logic for SanStorageView.xaml
    /// </summary>
    public partial class SanStorageView : ViewBase
    {
        /// <summary>
        /// Has no code-behind logic beyond loading its markup.
        /// </summary>
        public SanStorageView()
        {
            InitializeComponent();
        }
    }
}
