/*
 * Loads the role list of the user or group held in Entity and runs the dialogs that add and remove
 * roles. Setting Entity runs a search that fills Items from the permission matrix for the entity's
 * user id. Add opens a role picker kept in Window, and its OK runs AddPermission; Remove runs
 * RemovePermission either at once or after a dialog kept in ConfirmWindow. Any successful change
 * runs the search again, and the selection decides whether Remove is enabled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VdcCommon.VdcAction;
using VdcDAL;
using VdcFrontend;
using Unity;
using System.ComponentModel;

namespace UI.Common
{
    /// <summary>
    /// Lists the system roles of one user or group and adds or removes them.
    /// </summary>
    public class UserPermissionListModel : SearchableListModel
    {

        /// <summary>
        /// Add is never disabled here; only RemoveCommand is switched by UpdateActionAvailability.
        /// </summary>
        public UICommand AddCommand { get; private set; }
        public UICommand RemoveCommand { get; private set; }
        /// <summary>
        /// Set by Add and cleared by Cancel; OnAdd casts it to UserPermissionModel, so it must hold
        /// the add dialog whenever OnAdd can run.
        /// </summary>
        public Model Window { get; private set; }
        private Model confirmWindow;

        public Model ConfirmWindow
        {
            get { return confirmWindow; }
            set
            {
                if (confirmWindow != value)
                {
                    confirmWindow = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("ConfirmWindow"));
                }
            }
        }

        /// <summary>
        /// Typed view of the base entity; gives null when the base entity is not a DbUser.
        /// </summary>
        public DbUser Entity
        {
            get { return base.Entity as DbUser; }
            set { base.Entity = value; }
        }

        public UserPermissionListModel(IUnityContainer container)
            : base(container)
        {
            Title = "Roles";

            AddCommand = new UICommand(Add);
            RemoveCommand = new UICommand(Remove);

            // Run once here so Remove starts disabled while nothing is selected.
            UpdateActionAvailability();
        }

        protected override void OnEntityChanged()
        {
            base.OnEntityChanged();
            // Every entity change reloads the list, including a change to null, which Search then
            // skips.
            SearchCommand.Execute();
        }

        /// <summary>
        /// Searching is skipped with no entity because SyncSearch reads Entity.user_id.
        /// </summary>
        protected override void Search()
        {
            if (Entity != null)
            {
                base.Search();
            }
        }

        protected override void SyncSearch()
        {
            base.SyncSearch();
            // Items is replaced as a whole with the matrix for this user id, not merged with
            // earlier results.
            Items = DataProvider.GetUserPermissionMatrix(Entity.user_id);
        }

        protected override void AsyncSearch()
        {
            base.AsyncSearch();
            // The async path runs the same synchronous load right after the base call.
            SyncSearch();
        }

        void Add()
        {
            var model = Container.Resolve<UserPermissionModel>();
            Window = model;
            model.Title = "Add Role";

            var items = DataProvider.GetRoleList();
            model.Role.Options = items;
            // Preselects the first role; with an empty role list the value is null.
            model.Role.Value = items.FirstOrDefault();

            WindowDecorator.SetIsOpen(model, true);
            WindowDecorator.SetCommands(model,
                new UICommand(OnAdd) { Title = "OK", IsDefault = true },
                new UICommand(Cancel) { Title = "Cancel", IsCancel = true });
        }

        void OnAdd()
        {
            var model = (UserPermissionModel)Window;

            if (!model.Validate())
            {
                return;
            }

            // The new permission pairs the entity's user id with the id of the chosen role.
            var returnValue = Frontend.RunAction(VdcActionType.AddPermission, new PermissionsOperationsParametes(new permissions
            {
                ad_element_id = Entity.user_id,
                role_id = model.Role.ValueAs<roles>().id,
            }));

            // The dialog stays open on failure so the user can retry or cancel.
            if (returnValue != null && returnValue.Succeeded)
            {
                // Cancel closes the add dialog before the search reloads the list with the new
                // role.
                Cancel();
                SearchCommand.Execute();
            }
        }

        void Remove()
        {
            // Removing every listed role asks for confirmation first; removing only some runs at
            // once. Assumes Items is a List of UserPermissionModel.
            if (((List<UserPermissionModel>)Items).Count == SelectedItems.Count)
            {
                // With three roles listed and all three selected, this dialog opens; with two of
                // three selected, OnRemove runs directly.
                var model = Container.Resolve<ConfirmationModel>();
                ConfirmWindow = model;
                model.Title = "Remove Role(s)";
                model.Message = Entity.IsGroup ? "Are you sure you want to remove from the Group the remaining Role(s) that he is attached to?" : 
                    "Are you sure you want to remove from the User the remaining Role(s) that he is attached to?";

                WindowDecorator.SetIsOpen(model, true);
                WindowDecorator.SetCommands(model,
                    new UICommand(OnRemove) { Title = "OK", IsDefault = true },
                    new UICommand(CancelConfirm) { Title = "Cancel", IsCancel = true });
            }
            else
            {
                OnRemove();
            }
        }

        void OnRemove()
        {
            // Ids are copied before the dialog closes so the selection used is the one confirmed.
            var list = SelectedItems.Cast<UserPermissionModel>().Select(a => a.Id).ToList();

            CancelConfirm();

            // Removals run one by one; the list is refreshed if at least one succeeded, and
            // failures are not reported here.
            bool successAction = false;
            foreach (var id in list)
            {
                // Each removal names the permission by its own id together with the user id.
                var returnValue = Frontend.RunAction(VdcActionType.RemovePermission, new PermissionsOperationsParametes(new permissions
                {
                    id = id, ad_element_id  = Entity.user_id
                }));
                if (returnValue != null && returnValue.Succeeded)
                {
                    successAction = true;
                }
            }

            if (successAction)
            {
                SearchCommand.Execute();
            }
        }

        /// <summary>
        /// Also closes any confirmation dialog, so one call clears both windows.
        /// </summary>
        void Cancel()
        {
            if (Window != null)
            {
                WindowDecorator.SetIsOpen(Window, false);
                Window = null;
            }
            CancelConfirm();
        }

        void CancelConfirm()
        {
            if (ConfirmWindow != null)
            {
                WindowDecorator.SetIsOpen(ConfirmWindow, false);
                ConfirmWindow = null;
            }
        }

        protected override void OnSelectedItemChanged()
        {
            base.OnSelectedItemChanged();

            // Single and multi selection changes both refresh Remove's availability.
            UpdateActionAvailability();
        }

        protected override void SelectedItemsChanged()
        {
            base.SelectedItemsChanged();

            UpdateActionAvailability();
        }

        void UpdateActionAvailability()
        {
            // A null selection counts as empty, so Remove stays disabled until at least one item
            // is selected.
            RemoveCommand.IsExecutionAllowed = SelectedItems != null && SelectedItems.Count > 0;
        }
    }
}
