/*
 * Code-behind for a list view of virtual machines on a host, with stop, shutdown and migrate
 * button handlers that follow one pattern. Each handler acts only when the model's Window is null.
 * It then runs the matching model command, resolves a dialog from the injected Unity container,
 * registers it with the injected window manager and gives it Model.Window as its model.
 */
using UI.Common;
using System.Windows.Controls;
using System.Windows;
using Unity;

namespace UI.WPFClient
{
    public partial class HostVmListView : ListView
    {

        /// <summary>
        /// The 'as' cast returns null rather than throwing when the base model is of another type.
        /// </summary>
        new public HostVmListModel Model
        {
            get { return base.Model as HostVmListModel; }
            set { base.Model = value; }
        }

        /// <summary>
        /// Unity sets this by property injection when the view is resolved through the container;
        /// it stays null if the view is built with new.
        /// </summary>
        [Dependency]
        public IUnityContainer Container { get; set; }

        [Dependency]
        public WindowManager WindowManager { get; set; }

        public HostVmListView()
        {
            InitializeComponent();
        }


        #region Virtual Machine Actions
        private void StopButton_Click(object sender, RoutedEventArgs e)
        {
            // The dialog's model is read from Model.Window after the command runs, so the dialog
            // gets whatever the command left there.
            if (Model.Window == null)
            {
                Model.StopCommand.Execute();
                var dialog = Container.Resolve<ConfirmationView>();
                WindowManager.AddWindow(dialog);
                dialog.Model = Model.Window;
            }
        }

        private void ShutdownButton_Click(object sender, RoutedEventArgs e)
        {
            if (Model.Window == null)
            {
                Model.ShutdownCommand.Execute();
                var dialog = Container.Resolve<ConfirmationView>();
                WindowManager.AddWindow(dialog);
                dialog.Model = Model.Window;
            }
        }

        private void MigrateButton_Click(object sender, RoutedEventArgs e)
        {
            if (Model.Window == null)
            {
                Model.MigrateCommand.Execute();
                // Same flow as the stop and shutdown handlers, but it opens a migrate dialog.
                var dialog = Container.Resolve<MigrateView>();
                WindowManager.AddWindow(dialog);
                dialog.Model = Model.Window;
            }
        }
        #endregion
    }
}
