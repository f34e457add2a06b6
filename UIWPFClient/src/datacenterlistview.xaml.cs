/*
 * Code-behind for the data center list. Toolbar buttons and routed commands run a command on
 * DataCenterListModel and open the matching dialog on the Window it produces, and each is guarded
 * so none starts while a window is already open. Windows the model announces through
 * PropertyChanged are shown by Model_PropertyChanged, which reacts to Window and ConfirmWindow
 * changes, picks a view by the new model's type or title and hands that model to the view. The
 * guide model is also subscribed to this handler, so dialogs it opens get views the same way.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Unity;
using VdcDAL;

namespace UI.WPFClient
{   
    public partial class DataCenterListView : ListView
    {
        [Dependency]
        public IUnityContainer Container { get; set; }
        [Dependency]
        public WindowManager WindowManager { get; set; }

        public new UI.Common.DataCenterListModel Model
        {
            get { return base.Model as UI.Common.DataCenterListModel; }
            set { base.Model = value; }
        }
        
        public DataCenterListView() 
        {
            InitializeComponent();
        }

        /// <summary>
        /// Keeps only the current model subscribed to Model_PropertyChanged; either argument may be
        /// null.
        /// </summary>
        protected override void ModelChanging(UI.Common.Model newValue, UI.Common.Model oldValue)
        {
            base.ModelChanging(newValue, oldValue);
            if (oldValue != null) 
            {
                oldValue.PropertyChanged -= Model_PropertyChanged;                
            }
            if (newValue != null) 
            {
                newValue.PropertyChanged += Model_PropertyChanged;                
            }   
        }

        void Model_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Window") 
            {
                // Both properties are read by reflection, so the sender must have a Window
                // property, and any non-null window must have a string Title.
                object w = sender.GetType().GetProperty("Window").GetValue(sender, null);
                string title = null;
                if (w != null)
                {
                    title = (string)w.GetType().GetProperty("Title").GetValue(w, null);
                }
                WindowView window = null;

                // Type checks come first, and the titles are tried only if none matches. For
                // example, a HostModel gets a HostView, while a window of an unlisted type titled
                // Attach ISO Library gets a FindSingleStorageView. A null window, or one that
                // matches nothing, opens nothing.
                if (w is UI.Common.DataCenterGuideModel)
                {
                    // Subscribing the guide model here routes its own Window and ConfirmWindow
                    // changes through this same handler.
                    window = Container.Resolve<DataCenterGuideView>();
                    (w as UI.Common.DataCenterGuideModel).PropertyChanged += Model_PropertyChanged;
                }
                else if(w is UI.Common.ClusterModel)
                {
                    window = Container.Resolve<ClusterView>();                    
                }
                else if (w is UI.Common.HostModel)
                {
                    window = Container.Resolve<HostView>();                    
                }
                else if (w is UI.Common.StorageModel)
                {
                    window = Container.Resolve<StorageView>();
                }
                else if (w is UI.Common.MoveHost)
                {
                    window = Container.Resolve<FindMultipleHostView>();
                }
                else if (title == "Attach Storage")
                {
                    window = Container.Resolve<FindMultipleStorageView>();
                }
                else if (title == "Attach ISO Library")
                {
                    window = Container.Resolve<FindSingleStorageView>();
                }
                // The view is registered before it gets its model, the same order the button
                // handlers use.
                if (window != null)
                {
                    this.WindowManager.AddWindow(window);
                    window.Model = w;
                }
            }
            else if (e.PropertyName == "ConfirmWindow")
            {
                object w = sender.GetType().GetProperty("ConfirmWindow").GetValue(sender, null);
                if (w != null)
                {
                    WindowView window = Container.Resolve<ConfirmationView>();
                    this.WindowManager.AddWindow(window);
                    window.Model = w;
                }
            }
        }

        /// <summary>
        /// The command runs first so that Model.Window exists when the new DataCenterView is given
        /// it.
        /// </summary>
        private void NewButton_Click(object sender, RoutedEventArgs e)
        {
            if (Model.Window == null) 
            {
                Model.NewCommand.Execute();
                DataCenterView view = Container.Resolve<DataCenterView>();
                this.WindowManager.AddWindow(view);
                view.Model = Model.Window;
            }            
        }

        private void EditButton_Click(object sender, RoutedEventArgs e)
        {
            if (Model.Window == null) 
            {
                Model.EditCommand.Execute();
                DataCenterView view = Container.Resolve<DataCenterView>();
                this.WindowManager.AddWindow(view);
                view.Model = Model.Window;
            }           
        }

        private void RemoveButton_Click(object sender, RoutedEventArgs e)
        {
            if (Model.Window == null)
            {
                Model.RemoveCommand.Execute();
                RemoveView view = Container.Resolve<RemoveView>();
                this.WindowManager.AddWindow(view);
                view.Model = Model.Window;
            }            
        }

        private void RecoveryStorage_Click(object sender, RoutedEventArgs e)
        {
            if (Model.Window == null)
            {
                Model.RecoveryStorageCommand.Execute();
                RecoveryStorageView view = Container.Resolve<RecoveryStorageView>();
                this.WindowManager.AddWindow(view);
                view.Model = Model.Window;
            }
        }        

        /// <summary>
        /// Routed command handlers forward to the button handlers, so both paths share the Window
        /// guard.
        /// </summary>
        private void RemoveCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            RemoveButton_Click(sender, e);
        }

        /// <summary>
        /// Lets WPF enable or disable controls bound to the routed command, based on the model
        /// command's IsExecutionAllowed.
        /// </summary>
        private void RemoveCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = Model.RemoveCommand.IsExecutionAllowed;
        }

        private void EditCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            EditButton_Click(sender, e);
        }

        private void EditCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = Model.EditCommand.IsExecutionAllowed;
        }

        private void NewCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NewButton_Click(sender, e);
        }

        /// <summary>
        /// The clicked menu item's DataContext must be a CustomActionModel. After it runs, the
        /// confirmation dialog is given the list model's Window rather than anything on the custom
        /// action, and no Window guard applies.
        /// </summary>
        private void CustomAction_Click(object sender, RoutedEventArgs e)
        {
            MenuItem item = (MenuItem)e.OriginalSource;
            UI.Common.CustomActionModel model = (UI.Common.CustomActionModel)item.DataContext;
            model.ExecuteCommand.Execute();
            ConfirmationView view = Container.Resolve<ConfirmationView>();
            this.WindowManager.AddWindow(view);
            view.Model = Model.Window;
        }

        private void GuideMeButton_Click(object sender, RoutedEventArgs e)
        {
            // Uses an exact type match: an open guide stops a second one, but an open subclass of
            // DataCenterGuideModel would not.
            if (Model.Window != null && Model.Window.GetType() == typeof(UI.Common.DataCenterGuideModel))
            {
                return;
            }
            // Needs a selected storage_pool; with nothing selected, dc is null and reading its id
            // throws.
            storage_pool dc = (storage_pool)Model.SelectedItem;
            // GuideContext is set before GuideCommand runs so the command sees the selected id. No
            // view is created here; a Window change raised by the command is handled by
            // Model_PropertyChanged.
            Model.GuideContext = dc.id;
            Model.GuideCommand.Execute();
        }
    }
}
