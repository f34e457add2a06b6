/*
 * Window code-behind that builds its XAML content and forwards the expand-all and collapse-all
 * button clicks to the matching commands on its EventNotificationModel.
 */
using System.Windows;
using org.belraro.engine.ui.uicommon.models.users;

namespace UI.WPFClient
{
    public partial class EventNotificationView : WindowView
    {
        public EventNotificationView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Requires Model to be an EventNotificationModel; with any other model the as-cast yields
        /// null and the call throws NullReferenceException.
        /// </summary>
        void ExpandAllButton_Click(object sender, RoutedEventArgs e)
        {
            (Model as EventNotificationModel).ExpandAllCommand.Execute();
        }

        void CollapseAllButton_Click(object sender, RoutedEventArgs e)
        {
            (Model as EventNotificationModel).CollapseAllCommand.Execute();
        }
    }
}
