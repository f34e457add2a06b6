/*
 * Role list view with new, edit and remove actions. Each button handler runs the matching model
 * command, then opens a view for the window model that command produced: a RoleView for new and
 * edit, a ConfirmationView for removal. The routed command bindings call these same handlers, so
 * command invocations and button clicks share one path. The CanExecute callbacks follow the model
 * commands' IsExecutionAllowed flags.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Unity;
using UI.Common;

namespace UI.WPFClient
{
    /// <summary>
    /// Interaction logic for RoleListView.xaml
    /// </summary>
    public partial class RoleListView : ListView
    {
        public new RoleListModel Model
        {
            get { return base.Model as RoleListModel; }
            set { base.Model = value; }
        }

        [Unity.Dependency]
        public IUnityContainer Container { get; set; }

        [Unity.Dependency]
        public WindowManager WindowManager { get; set; }


        public RoleListView()
        {
            InitializeComponent();
        }

        private void NewButton_Click(object sender, RoutedEventArgs e)
        {
            // New and edit build the same RoleView type, so which role it shows depends only on
            // the window model the command set.
            this.Model.NewCommand.Execute();

            //New Window window appears
            RoleView rw = this.Container.Resolve<RoleView>();
            WindowManager.AddWindow(rw);
            rw.Model = Model.Window;

        }

        private void EditButton_Click(object sender, RoutedEventArgs e)
        {
            this.Model.EditCommand.Execute();

            //New Window window appears
            RoleView rw = this.Container.Resolve<RoleView>();
            WindowManager.AddWindow(rw);
            rw.Model = Model.Window;

        }

        private void RemoveButton_Click(object sender, RoutedEventArgs e)
        {
            this.Model.RemoveCommand.Execute();

            // Removal goes through a separate ConfirmationView bound to the window model that
            // RemoveCommand produced.
            ConfirmationView cw = this.Container.Resolve<ConfirmationView>();
            WindowManager.AddWindow(cw);
            cw.Model = Model.Window;
        }

        private void RemoveCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // The routed event args can be forwarded as RoutedEventArgs because
            // ExecutedRoutedEventArgs derives from that type.
            this.RemoveButton_Click(sender, e);
        }

        private void NewCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            this.NewButton_Click(sender, e);
        }

        private void EditCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            this.EditButton_Click(sender, e);
        }

        private void RemoveCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // The model command's IsExecutionAllowed flag alone decides whether the routed remove
            // command is enabled.
            e.CanExecute = this.Model.RemoveCommand.IsExecutionAllowed;
        }

        private void EditCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = this.Model.EditCommand.IsExecutionAllowed;
        }
    }
}
