/*
 * Shows and closes the user VM list's child window in step with the model's Window property. After
 * the attach command, a FindDesktopView is shown; after detach, a ConfirmationView is shown.
 * Either is bound to the window model and added to WindowManager, and clearing Window removes the
 * tracked view.
 */
using System;
using System.ComponentModel;
using System.Windows;
using UI.Common;
using Unity;
using UI.WPFClient;

namespace UI.WPFClient
{
    public partial class UserVmListView : ListView
    {
        /// <summary>
        /// Hides the base Model with a typed UserVmListModel; the as-cast gives null for any other
        /// model type.
        /// </summary>
        public new UserVmListModel Model
        {
            get { return base.Model as UserVmListModel; }
            set { base.Model = value; }
        }

        /// <summary>
        /// The dialog currently open for this list, or null once Window has been cleared.
        /// </summary>
        WindowView view;

        public UserVmListView()
        {
            InitializeComponent();
        }

        protected override void ModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.ModelPropertyChanged(sender, e);

            if (e.PropertyName != "Window")
            {
                return;
            }

            if (Model.Window != null)
            {
                if (Model.LastExecutedCommand == Model.AttachCommand)
                {
                    view = TypeResolver.Instance.Resolve<FindDesktopView>();
                }
                else if (Model.LastExecutedCommand == Model.DetachCommand)
                {
                    // Detach is confirmed through the generic ConfirmationView, bound to the
                    // model's window model.
                    view = TypeResolver.Instance.Resolve<ConfirmationView>();
                }
                else
                {
                    // Any other command that sets Window throws NotImplementedException.
                    throw new NotImplementedException();
                }

                view.Model = Model.Window;
                WindowManager.AddWindow(view);
            }
            else
            {
                // Removes the stored view instance and clears it, so the next non-null Window
                // starts with a fresh dialog.
                WindowManager.RemoveWindow(view);
                view = null;
            }
        }
    }
}
