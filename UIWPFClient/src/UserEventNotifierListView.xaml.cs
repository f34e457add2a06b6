/*
 * Code-behind for the user event notifier list: a typed Model accessor, Unity-injected services,
 * and a handler that runs the model's command and then opens an EventNotificationView bound to the
 * Window model that command produced.
 */
namespace UI.WPFClient
{
    using Unity;
    using UI.Common;

    public partial class UserEventNotifierListView : ListView
    {
        /// <summary>
        /// Reads give null when the base model is another type, so the click handler would throw.
        /// </summary>
        public new UserEventNotifierListModel Model
        {
            get
            {
                return base.Model as UserEventNotifierListModel;
            }
            set
            {
                base.Model = value;
            }
        }

        [Dependency]
        public IUnityContainer Container { get; set; }

        [Dependency]
        public WindowManager WindowManager { get; set; }

        public UserEventNotifierListView()
        {
            this.InitializeComponent();
        }

        private void ManageEventsButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // ManageEventsCommand must run before the view is built, since it supplies
            // Model.Window.
            this.Model.ManageEventsCommand.Execute();
            // Resolving through the container lets Unity fill the new view's dependency
            // properties.
            var view = this.Container.Resolve<EventNotificationView>();
            this.WindowManager.AddWindow(view);
            // The model is bound only after AddWindow has registered the view.
            view.Model = this.Model.Window;
        }

        /// <summary>
        /// Empty handler; managing tags does nothing from this view.
        /// </summary>
        private void ManageTagsButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
        }
    }
}
