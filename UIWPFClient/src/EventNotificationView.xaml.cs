/*
 * Code-behind for the event notification window. The Expand All and Collapse All button handlers
 * do no work of their own: each runs ExpandAllCommand or CollapseAllCommand on the bound model,
 * read as an EventNotificationModel.
 */
using System.Windows;
using UI.Common;

namespace UI.WPFClient
{
    /// <summary>
    /// Interaction logic for EventNotificationView.xaml
    /// </summary>
    public partial class EventNotificationView : WindowView
    {
        public EventNotificationView()
        {
            InitializeComponent();
        }

        private void ExpandAllButton_Click(object sender, RoutedEventArgs e)
        {
            (Model as EventNotificationModel).ExpandAllCommand.Execute();
        }

        private void CollapseAllButton_Click(object sender, RoutedEventArgs e)
        {
            (Model as EventNotificationModel).CollapseAllCommand.Execute();
        }
    }
}
