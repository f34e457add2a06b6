/*
 * Code-behind for a data center's storage list. While the list model has no open Window, each
 * button runs an attach or detach command and then opens a dialog for the Window that command
 * creates. Storage attach uses FindMultipleStorageView, ISO and backup attach use
 * FindSingleStorageView, and detach uses a ConfirmationView. This view does not subscribe to the
 * model's PropertyChanged, so its dialogs open only from these handlers.
 */
using System.Windows;
using System.Windows.Controls;
using Unity;

namespace UI.WPFClient
{   
    public partial class DataCenterStorageListView : ListView
    {
        [Dependency]
        public IUnityContainer Container { get; set; }
        [Dependency]
        public WindowManager WindowManager { get; set; }

        /// <summary>
        /// The as cast yields null for another model type, so the handlers below need a
        /// DataCenterStorageListModel to be set.
        /// </summary>
        public new UI.Common.DataCenterStorageListModel Model
        {
            get { return base.Model as UI.Common.DataCenterStorageListModel; }
            set { base.Model = value; }
        }
        
        public DataCenterStorageListView() 
        {
            InitializeComponent();
        }
       
        private void AttachStorageButton_Click(object sender, RoutedEventArgs e)
        {
            if (Model.Window == null)
            {
                Model.AttachStorageCommand.Execute();
                FindMultipleStorageView view = Container.Resolve<FindMultipleStorageView>();
                this.WindowManager.AddWindow(view);
                view.Model = Model.Window;
            }
        }

        private void AttachISOButton_Click(object sender, RoutedEventArgs e)
        {
            if (Model.Window == null)
            {
                Model.AttachISOCommand.Execute();
                FindSingleStorageView view = Container.Resolve<FindSingleStorageView>();
                this.WindowManager.AddWindow(view);
                view.Model = Model.Window;
            }
        }

        /// <summary>
        /// Backup attach shares FindSingleStorageView with ISO attach; the model's command decides
        /// what the Window holds.
        /// </summary>
        private void AttachBackupButton_Click(object sender, RoutedEventArgs e)
        {
            if (Model.Window == null)
            {
                Model.AttachBackupCommand.Execute();
                FindSingleStorageView view = Container.Resolve<FindSingleStorageView>();
                this.WindowManager.AddWindow(view);
                view.Model = Model.Window;
            }
        }

        private void DetachButton_Click(object sender, RoutedEventArgs e)
        {
            if (Model.Window == null)
            {
                Model.DetachCommand.Execute();
                ConfirmationView view = Container.Resolve<ConfirmationView>();
                this.WindowManager.AddWindow(view);                
                view.Model = Model.Window; 
            }
        }
    }
}
