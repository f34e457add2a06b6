/*
 * Code-behind for the storage list that turns button clicks, routed commands and custom-action
 * menu items into dialog windows. Each handler first runs a command on the StorageListModel. It
 * then resolves a view from the Unity container, registers it with the WindowManager and binds it
 * to whatever the model exposes in Window after the command. Every handler except custom actions
 * does nothing while Model.Window is already set, so this list opens only one dialog at a time.
 */
using System.Windows;
using System.Windows.Input;
using Unity;
using UI.Common;

namespace UI.WPFClient
{
    /// <summary>
    /// Interaction logic for StorageListView.xaml
    /// </summary>
    public partial class StorageListView : ListView
    {
        /// <summary>
        /// Hides the base Model with a typed view of it; because the getter uses as, a model of any
        /// other type reads as null.
        /// </summary>
        public new StorageListModel Model
        {
            get { return base.Model as StorageListModel; }
            set { base.Model = value; }
        }

        /// <summary>
        /// Unity sets both injected properties while it resolves this view, and the handlers need
        /// them to build and register dialogs.
        /// </summary>
        [Dependency]
        public IUnityContainer Container { get; set; }

        [Dependency]
        public WindowManager WindowManager { get; set; }

        public StorageListView()
        {
            InitializeComponent();
        }

        private void NewDomainButton_Click(object sender, RoutedEventArgs e)
        {
            // A non-null Window means the model already holds a dialog, so the click is ignored.
            if (Model.Window == null)
            {
                Model.NewDomainCommand.Execute();
                NewInternal();
            }
        }

        /// <summary>
        /// Shared by the new and import paths, which both open a StorageView bound to the Window
        /// left on the model by the command just run.
        /// </summary>
        private void NewInternal()
        {
            StorageView newStorage = Container.Resolve<StorageView>();
            WindowManager.AddWindow(newStorage);
            newStorage.Model = Model.Window;
        }

        private void ImportDomainButton_Click(object sender, RoutedEventArgs e)
        {
            if (Model.Window == null)
            {
                Model.ImportDomainCommand.Execute();
                NewInternal();
            }
        }

        private void EditButton_Click(object sender, RoutedEventArgs e)
        {
            if (Model.Window == null)
            {
                Model.EditCommand.Execute();
                StorageView view = Container.Resolve<StorageView>();
                WindowManager.AddWindow(view);
                view.Model = Model.Window;
            }
        }

        private void RemoveButton_Click(object sender, RoutedEventArgs e)
        {
            if (Model.Window == null)
            {
                Model.RemoveCommand.Execute();
                RemoveStorageView view = Container.Resolve<RemoveStorageView>();
                WindowManager.AddWindow(view);
                view.Model = Model.Window;
            }
        }

        /// <summary>
        /// The routed Edit and Remove commands forward to the button handlers, so they pass the
        /// same Window guard as the buttons.
        /// </summary>
        private void EditCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            EditButton_Click(sender, e);
        }

        /// <summary>
        /// Enablement of the routed command mirrors IsExecutionAllowed on the model's command of
        /// the same name.
        /// </summary>
        private void EditCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = Model.EditCommand.IsExecutionAllowed;
        }

        private void RemoveCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            RemoveButton_Click(sender, e);
        }

        private void RemoveCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = Model.RemoveCommand.IsExecutionAllowed;
        }

        /// <summary>
        /// Runs without the Window guard. The clicked MenuItem's DataContext must be a
        /// CustomActionModel, whose command runs before a ConfirmationView is bound to the list
        /// model's Window. The casts throw InvalidCastException for any other source.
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

        /// <summary>
        /// Same pattern as remove, but it opens a DestroyStorageView.
        /// </summary>
        private void DestroyButton_Click(object sender, RoutedEventArgs e)
        {
            if (Model.Window == null)
            {
                Model.DestroyCommand.Execute();
                DestroyStorageView view = Container.Resolve<DestroyStorageView>();
                WindowManager.AddWindow(view);
                view.Model = Model.Window;
            }
        }
    }
}
