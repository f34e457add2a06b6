/*
 * Code-behind for the user list: each action runs a command on the UserListModel and then opens a
 * dialog resolved from Unity, registered with the WindowManager and bound to the model's Window.
 * Add opens a FindUserView, remove a RemoveView, tag assignment an AssignTagsView and custom menu
 * actions a ConfirmationView. All but custom actions do nothing while Model.Window is already set.
 */
using System.Windows;
using System.Windows.Input;
using Unity;
using UI.Common;

namespace UI.WPFClient
{
    /// <summary>
    /// Interaction logic for UserListView.xaml
    /// </summary>
    public partial class UserListView : ListView
    {
        /// <summary>
        /// Typed view of the base Model; a model of another type reads as null.
        /// </summary>
        public new UserListModel Model
        {
            get { return base.Model as UserListModel; }
            set { base.Model = value; }
        }

        [Dependency]
        public IUnityContainer Container { get; set; }

        [Dependency]
        public WindowManager WindowManager { get; set; }

        public UserListView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Clicks that arrive while Model.Window is non-null are dropped rather than queued, so a
        /// second Add opens no second window.
        /// </summary>
        private void AddButton_Click(object sender, RoutedEventArgs e)
        {
            if (Model.Window == null)
            {
                Model.AddCommand.Execute();
                FindUserView view = Container.Resolve<FindUserView>();
                WindowManager.AddWindow(view);
                view.Model = Model.Window;
            }
        }

        private void RemoveButton_Click(object sender, RoutedEventArgs e)
        {
            if (Model.Window == null)
            {
                Model.RemoveCommand.Execute();
                RemoveView view = Container.Resolve<RemoveView>();
                WindowManager.AddWindow(view);
                view.Model = Model.Window;
            }
        }

        /// <summary>
        /// The routed Remove and New commands reuse the click handlers, which keeps the Window
        /// guard in one place.
        /// </summary>
        private void RemoveCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            RemoveButton_Click(sender, e);
        }

        /// <summary>
        /// Enables the routed Remove command only while the model's RemoveCommand allows execution;
        /// New has no CanExecute handler here.
        /// </summary>
        private void RemoveCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = Model.RemoveCommand.IsExecutionAllowed;
        }

        private void NewCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            AddButton_Click(sender, e);
        }

        /// <summary>
        /// As in the storage list, there is no Window check here, and the menu item's DataContext
        /// must be a CustomActionModel.
        /// </summary>
        private void CustomAction_Click(object sender, RoutedEventArgs e)
        {
            var item = (System.Windows.Controls.MenuItem)e.OriginalSource;
            var model = (CustomActionModel)item.DataContext;
            model.ExecuteCommand.Execute();
            var view = Container.Resolve<ConfirmationView>();
            WindowManager.AddWindow(view);
            view.Model = Model.Window;
        }

        private void AssignTagsButton_Click(object sender, RoutedEventArgs e)
        {
            if (Model.Window == null)
            {
                Model.AssignTagsCommand.Execute();
                AssignTagsView view = Container.Resolve<AssignTagsView>();
                WindowManager.AddWindow(view);
                view.Model = Model.Window;
            }
        }
    }
}
