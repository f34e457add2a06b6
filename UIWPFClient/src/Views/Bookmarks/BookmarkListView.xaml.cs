/*
 * Code-behind for the bookmark list. It opens and closes a dialog window whenever the model's
 * Window property changes, and forwards the Remove and Edit routed commands to the model's own
 * commands. The dialog type depends on which model command ran last, and the view created is kept
 * so that the same instance can be removed when Window becomes null. A mouse-up handler copies the
 * ListBox selection into the model.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using UI.Common;
using Unity;

namespace UI.WPFClient.Views.Bookmarks
{
    public partial class BookmarkListView : ListView
    {
        /// <summary>
        /// The dialog currently shown, kept between the change that opens it and the change that
        /// closes it.
        /// </summary>
        WindowView view;

        public new BookmarkListModel Model
        {
            get { return base.Model as BookmarkListModel; }
            set { base.Model = value; }
        }

        public BookmarkListView()
        {
            InitializeComponent();
        }

        protected override void ModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.ModelPropertyChanged(sender, e);

            // All other property changes are left to the base class.
            if (e.PropertyName != "Window")
                return;

            if (Model.Window != null)
            {
                // New and Edit both open a BookmarkView, and Remove opens a ConfirmationView. Any
                // other command throws.
                if (Model.LastExecutedCommand == Model.NewCommand)
                    view = TypeResolver.Instance.Resolve<BookmarkView>();
                else if (Model.LastExecutedCommand == Model.EditCommand)
                    view = TypeResolver.Instance.Resolve<BookmarkView>();
                else if (Model.LastExecutedCommand == Model.RemoveCommand)
                    view = TypeResolver.Instance.Resolve<ConfirmationView>();
                else
                    throw new System.NotImplementedException();

                view.Model = Model.Window;

                WindowManager.AddWindow(view);
            }
            else
            {
                // Removes the instance created when Window was set, then forgets it.
                WindowManager.RemoveWindow(view);
                view = null;
            }
        }

        private void RemoveCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Model.RemoveCommand.Execute();
        }

        private void RemoveCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Availability comes straight from the model command, so the UI enables Remove exactly
            // when the model allows it.
            e.CanExecute = Model.RemoveCommand.IsExecutionAllowed;
        }

        private void EditCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Model.EditCommand.Execute();
        }

        private void EditCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = Model.EditCommand.IsExecutionAllowed;
        }

        private void UIElement_OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // HACK!!!: Fix multi-selciton in WPF's ListBox
            // http://stackoverflow.com/questions/415232/wpf-listbox-selected-items

            ListBox listBox = (ListBox)sender;

            var model = Model;
            if (model != null)
            {
                // Both values are cleared first, so each assignment below replaces null rather
                // than a value that may be identical.
                model.SelectedItem = null;
                model.SelectedItems = null;

                model.SelectedItem = listBox.SelectedItem;
                // The ArrayList copies the selection, so the model's list no longer changes when
                // the ListBox selection changes later.
                model.SelectedItems = new System.Collections.ArrayList(listBox.SelectedItems);
            }
        }
    }
}
