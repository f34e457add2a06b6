using System.Windows;

namespace UI.WPFClient
{
    /// <summary>
    /// Interaction logic for PoolView.xaml
    /// </summary>
    public partial class PoolView: WindowView
    {
        /// <summary>
        /// Pool window; has no logic beyond loading its markup.
        /// </summary>
        public PoolView()
        {
            InitializeComponent();
        }
    }
}
