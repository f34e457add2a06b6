/*
 * Binds the list's remove and new routed commands to the model's RemoveCommand and AddCommand, and
 * shows one child window per model dialog. ModelPropertyChanged reacts only to the Window
 * property. A non-null Window picks FindUserView, RemoveView or AssignTagsView by
 * LastExecutedCommand, binds it to the window model and adds it to WindowManager. A null Window
 * removes the tracked view.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using org.belraro.engine.ui.uicommon;
using org.belraro.engine.ui.uicommon.models.users;

namespace UI.WPFClient
{
    public partial class UserListView : ListView
    {
        /// <summary>
        /// Hides the base Model with a typed one; the as-cast yields null if another model type is
        /// assigned.
        /// </summary>
        public new UserListModel Model {
            get { return base.Model as UserListModel; }
            set { base.Model = value; }
        }

        /// <summary>
        /// The dialog opened for the current Window, kept so that the same instance is removed when
        /// Window is cleared.
        /// </summary>
        WindowView view;

        private void RemoveCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Model.RemoveCommand.Execute();
        }

        /// <summary>
        /// The remove command is enabled only while the model's RemoveCommand allows execution.
        /// </summary>
        private void RemoveCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = Model.RemoveCommand.IsExecutionAllowed;
        }

        /// <summary>
        /// New maps to the model's AddCommand, whose Window opens FindUserView below.
        /// </summary>
        private void NewCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Model.AddCommand.Execute();
        }

        public UserListView()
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

            // The view type is chosen by which command produced the window model, so
            // LastExecutedCommand must already be set when Window changes.
            if (Model.Window != null)
            {
                if (Model.LastExecutedCommand == Model.AddCommand)
                {
                    view = TypeResolver.Instance.Resolve<FindUserView>();
                }
                else if (Model.LastExecutedCommand == Model.RemoveCommand)
                {
                    view = TypeResolver.Instance.Resolve<RemoveView>();
                }
                else if (Model.LastExecutedCommand == Model.AssignTagsCommand)
                {
                    view = TypeResolver.Instance.Resolve<AssignTagsView>();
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
                // Removes the instance stored when Window was last set, then clears the reference
                // for the next dialog.
                WindowManager.RemoveWindow(view);
                view = null;
            }
        }
    }
}
