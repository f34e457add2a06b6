using System.Windows;
using System.Windows.Controls;
using UI.Common;

namespace UI.WPFClient
{
	/// <summary>
	/// Interaction logic for ServerView.xaml
	/// </summary>
    public partial class ServerView : WindowView
    {
        /// <summary>
        /// Server window; has no logic beyond loading its markup.
        /// </summary>
        public ServerView()
        {
            InitializeComponent();
        }


    }
}
