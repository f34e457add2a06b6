/*
 * Code-behind for the user permission list. The Add button runs the list model's AddCommand and
 * opens an AddUserPermissionView on the Window that command creates. A confirmation dialog opens
 * whenever the current model raises a ConfirmWindow change. ModelChanging keeps only the model
 * currently shown subscribed to that handler.
 */
using System.Windows;
using System.Windows.Controls;
using Unity;

namespace UI.WPFClient
{   
    public partial class UserPermissionListView : ListView
    {
        [Dependency]
        public IUnityContainer Container { get; set; }
        [Dependency]
        public WindowManager WindowManager { get; set; }

        /// <summary>
        /// The as cast yields null if the base model is of another type.
        /// </summary>
        public new UI.Common.UserPermissionListModel Model
        {
            get { return base.Model as UI.Common.UserPermissionListModel; }
            set { base.Model = value; }
        }
        
        public UserPermissionListView() 
        {
            InitializeComponent();
        }

        /// <summary>
        /// Moves the PropertyChanged subscription from the old model to the new one; either may be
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
            if (e.PropertyName == "ConfirmWindow")
            {
                // Read by reflection from the sender, so the sender must expose a ConfirmWindow
                // property; a null value opens nothing.
                object w = sender.GetType().GetProperty("ConfirmWindow").GetValue(sender, null);
                WindowView window = null;
                if (w != null)
                {
                    window = Container.Resolve<ConfirmationView>();
                    this.WindowManager.AddWindow(window);
                    window.Model = w;
                }
            }
        }

        private void AddButton_Click(object sender, RoutedEventArgs e)
        {
            // Nothing happens while Model.Window is already set, so only one add dialog is open at
            // a time.
            if (Model.Window == null)
            {
                Model.AddCommand.Execute();
                AddUserPermissionView view = Container.Resolve<AddUserPermissionView>();
                this.WindowManager.AddWindow(view);
                view.Model = Model.Window;
            }
        }

        private void RemoveButton_Click(object sender, RoutedEventArgs e)
        {
            // Unlike Add, this handler has no Window guard and opens no view itself.
            Model.RemoveCommand.Execute();
        }
    }
}
