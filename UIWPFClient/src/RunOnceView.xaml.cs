using System.Windows;

namespace UI.WPFClient
{
    /// <summary>
    /// Interaction logic for RunOnceView.xaml
    /// </summary>
    public partial class RunOnceView : WindowView
    {
        public RunOnceView()
        {
            // InitializeComponent must run first; the named checkboxes are null until it loads the
            // XAML.
            InitializeComponent();
        }
    }
}
