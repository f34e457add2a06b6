using System.Windows;
using UI.Common;

namespace UI.WPFClient
{
    /// <summary>
    /// Interaction logic for TagView.xaml
    /// </summary>
    public partial class TagView : WindowView
    {
        /// <summary>
        /// Tag window; has no logic beyond loading its markup.
        /// </summary>
        public TagView()
        {
            InitializeComponent();
        }
    }
}
