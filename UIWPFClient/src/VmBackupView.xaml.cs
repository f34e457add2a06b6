/*
 * Backup list view that restores a backup through an ImportVmView and removes one through a
 * RemoveView. Each view is bound to the window model its command leaves in Model.Window. The view
 * also listens to the model's PropertyChanged and opens a ConfirmationView when Window changes to
 * a ConfirmationModel. A suppression flag keeps that listener idle while the remove handler opens
 * its own window.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Unity;
using UI.Common;

namespace UI.WPFClient
{
    public partial class VmBackupView : ListView
    {
        /// <summary>
        /// True only during RemoveButton_Click: it is set before the command runs and cleared after
        /// the RemoveView is bound.
        /// </summary>
        private bool supressModelChangingEvent = false;

        public new ManageBackupModel Model
        {
            get { return base.Model as ManageBackupModel; }
            set { base.Model = value; }
        }

        [Unity.Dependency]
        public Unity.IUnityContainer Container { get; set; }

        [Unity.Dependency]
        public WindowManager WindowManager { get; set; }

        public VmBackupView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Moves the PropertyChanged subscription from the old model to the new one, so only the
        /// current model can open windows here. Either value may be null.
        /// </summary>
        protected override void ModelChanging(Model newValue, Model oldValue)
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

        private void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (supressModelChangingEvent)
            {
                return;
            }

            if (e.PropertyName == "Window")
            {
                // Any Window window appears

                object window = sender.GetType().GetProperty("Window").GetValue(sender, null);

                WindowView wv = null;

                // Only a ConfirmationModel opens a window here. Any other window model is ignored.
                if (window is ConfirmationModel)
                {
                    wv = this.Container.Resolve<ConfirmationView>();
                    WindowManager.AddWindow(wv);
                    wv.Model = window;
                }
                
            }
        }



        private void RestoreButton_Click(object sender, RoutedEventArgs e)
        {
            this.Model.RestoreCommand.Execute();

            ImportVmView iv = this.Container.Resolve<ImportVmView>();
            WindowManager.AddWindow(iv);
            iv.Model = Model.Window;

        }

        private void RemoveButton_Click(object sender, RoutedEventArgs e)
        {
            supressModelChangingEvent = true;
            this.Model.RemoveCommand.Execute();

            RemoveView removeView = this.Container.Resolve<RemoveView>();
            WindowManager.AddWindow(removeView);
            removeView.Model = Model.Window;
            supressModelChangingEvent = false;

        }
    }
}
