/*
 * Opens and closes a child window in step with the list model's Window property. When Window
 * becomes non-null after ManageEventsCommand, an EventNotificationView is resolved, bound to that
 * window model and registered with WindowManager. When Window becomes null, the tracked view is
 * removed and forgotten.
 */
using System;
using System.ComponentModel;
using System.Windows;
using org.belraro.engine.ui.uicommon;
using org.belraro.engine.ui.uicommon.models.users;


namespace UI.WPFClient
{
    public partial class UserEventNotifierListView : ListView
    {
        /// <summary>
        /// Hides the base Model with a typed one; the as-cast gives null if some other model type
        /// is assigned.
        /// </summary>
        public new UserEventNotifierListModel Model {
            get { return base.Model as UserEventNotifierListModel; }
            set { base.Model = value; }
        }

        /// <summary>
        /// The child window currently shown, or null; it is kept so the same instance can be
        /// removed when Window is cleared.
        /// </summary>
        WindowView view;

        public UserEventNotifierListView()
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
                if (Model.LastExecutedCommand == Model.ManageEventsCommand)
                {
                    view = TypeResolver.Instance.Resolve<EventNotificationView>();
                }
                else
                {
                    // A non-null Window after any other command throws, so each new dialog command
                    // needs its own branch here.
                    throw new NotImplementedException();
                }

                view.Model = Model.Window;
                WindowManager.AddWindow(view);
            }
            else
            {
                WindowManager.RemoveWindow(view);
                view = null;
            }
        }
    }
}
