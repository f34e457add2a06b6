/*
 * List view code-behind that only initializes its XAML-declared components.
 */
namespace UI.WPFClient
{
    using System.Windows.Controls;

    public partial class MonitorView : ListView
    {
        public MonitorView()
        {
            this.InitializeComponent();
        }
    }
}
