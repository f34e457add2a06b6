/*
 * Lists roles and drives the dialogs that create, edit and remove them. A search loads all roles
 * into Items, either with a direct query or by registering a query, and each selection change
 * re-enables or disables Edit and Remove. New and Edit both go through InitRoleDialog, which fills
 * a RoleModel with a two-level tree of object types and their action types. OnSave and OnReset
 * later read that dialog back from Window, so Window must still hold it when they run, and Cancel
 * closes whatever Window holds and clears it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using Unity;

using VdcCommon;
using VdcCommon.VdcQueries;
using VdcCommon.VdcAction;
using VdcFrontend;
using VdcDAL;
using UI.Common.Models.Common;

namespace UI.Common
{
    public class RoleListModel : SearchableListModel
    {
        public UICommand NewCommand { get; private set; }
        public UICommand EditCommand { get; private set; }
        public UICommand RemoveCommand { get; private set; }

        // Holds available dialog
        public Model Window { get; private set; }


        public RoleListModel(IUnityContainer container) : base(container)
        {
            //hard coded strings:
            Title = "Roles";

            // The commands are created before UpdateActionAvailability runs, because that method
            // sets IsExecutionAllowed on EditCommand and RemoveCommand.
            NewCommand = new UICommand(New);
            EditCommand = new UICommand(Edit);
            RemoveCommand = new UICommand(Remove);

            SearchCommand.Execute();
            
            UpdateActionAvailability();
        }

        protected override void SyncSearch()
        {
            base.SyncSearch();

            VdcQueryReturnValue reuslt = Frontend.RunQuery(VdcQueryType.GetAllRoles, new MultilevelAdministrationsQueriesParameters());
            // A null or failed result sets Items to an empty list.
            if (reuslt != null && reuslt.Succeeded) Items = ((List<IVdcQueryable>)reuslt.ReturnValue).Cast<roles>().ToList();
            else Items = new List<roles>();
        }

        protected override void AsyncSearch()
        {
            base.AsyncSearch();

            ObservableCollection<IVdcQueryable> items;
            // Items is set to the collection returned through the out parameter, and the
            // registration id is kept in AsyncSearchId.
            AsyncSearchId = Frontend.RegisterQuery(
                        VdcQueryType.GetAllRoles
                        , new MultilevelAdministrationsQueriesParameters()
                        , out items);
            Items = items;
        }

        private void Remove()
        {
            //hard coded strings:
            ConfirmationModel model = Container.Resolve<ConfirmationModel>();
            Window = model;
            model.Title = "Remove Role(s)";
            model.Message = "Role(s):";
            // The dialog shows only the role names. OnRemove reads SelectedItems again, so the
            // selection at confirmation time is what gets removed.
            model.Items = SelectedItems.Cast<roles>().Select(a => a.name);
            WindowDecorator.SetIsOpen(model, true);
            WindowDecorator.SetCommands(
                model
                , new UICommand(OnRemove) { Title = "OK", IsDefault = true }
                , new UICommand(Cancel) { Title = "Cancel", IsCancel = true });
        }

        private void OnRemove()
        {
            // Sends one RemoveRole action per selected role as a batch, then closes the dialog
            // without checking the outcome.
            Frontend.RunMultipleActions(
                VdcActionType.RemoveRole
                , SelectedItems.Cast<roles>().Select(a => (VdcActionParametersBase)new RolesParameterBase(a.id)).ToList());

            Cancel();
        }

        private void Edit()
        {
            roles selected = (roles)(SelectedItem);
            InitRoleDialog(selected, false);
        }

        private void New()
        {
            roles r = new roles();
            InitRoleDialog(r, true);
        }

        private void InitRoleDialog(roles role, bool isNew)
        {
            RoleModel window = Container.Resolve<RoleModel>();
            Window = window;
            window.IsNew = isNew;
            window.Title = isNew ? "New Role" : "Edit Role";
            window.Name.Value = role.name;
            window.Description.Value = role.description;
            window.CanChangePermissions = !role.is_readonly;

            var objectTypeTranslator = EnumTranslator.Create<VdcObjectType>();
            var actionTypeTranslator = EnumTranslator.Create<VdcActionType>();

            ManageableTypes.Init();
            // A new role starts with no attached actions. An existing role fetches its stored
            // action list so the tree can be pre-checked.
            var attachedActions = isNew ? new List<VdcActionType>() : DataProvider.GetRoleActionList(role.id);

            // Each manageable object type becomes a parent node, and each of its action types
            // becomes a child node. A child's Title is the enum name from ToString, which OnReset
            // and OnSave turn back into the enum value with Enum.Parse. Nodes of read-only roles
            // cannot be changed. Children are built with the notification flag on and no Parent
            // set.
            window.PermissionGroupModels = ManageableTypes.ManagebleTypesPerObject
                .Select(a => new SelectionTreeNodeModel
                {
                    Title = a.Key.ToString(),
                    Description = objectTypeTranslator[a.Key],
                    IsChangeAllowed = !role.is_readonly,
                    Children = a.Value.Select(b => new SelectionTreeNodeModel
                    {
                        Title = b.ToString(),
                        Description = actionTypeTranslator[b],
                        IsSelectedNotificationPrevent = true,
                        IsSelected = attachedActions.Contains(b),
                        IsChangeAllowed = !role.is_readonly,
                    }).ToList(),
                    IsSelectedNotificationPrevent = false
                }).ToList();

            // The notification flag is cleared only after each child has its Parent linked.
            window.PermissionGroupModels.Each(a => a.Children.Each(b =>
            {
                b.Parent = a;
                b.IsSelectedNotificationPrevent = false;
            }));

            // Runs one update per group, on its first child, once the links exist. Empty groups
            // are skipped so Children[0] is never read on an empty list.
            window.PermissionGroupModels.Each(a => { if (a.Children.Count > 0) a.Children[0].UpdateParentSelection(); });
            window.PermissionGroupModels.Each(a => a.Children.Sort(b => b.Description));

            WindowDecorator.SetIsOpen(window, true);

            var commands = new List<UICommand>();
            if (!role.is_readonly)
            {
                commands.Add(new UICommand(OnSave) { Title = "OK", IsDefault = true });
                commands.Add(new UICommand(OnReset) { Title = "Reset" });
            }

            // Read-only roles get only this button, titled Close and marked as default. Editable
            // roles also get OK and Reset ahead of it.
            commands.Add(new UICommand(Cancel) { Title = role.is_readonly ? "Close" : "Cancel", IsCancel = true, IsDefault = role.is_readonly });
            WindowDecorator.SetCommands(window, commands);
        }

        private void OnReset()
        {
            roles selected = (roles)(SelectedItem);
            RoleModel model = (RoleModel)(Window);
            // Sets every child's check state back to the stored action list, or unchecks all of
            // them for a new role.
            var attachedActions = model.IsNew ? new List<VdcActionType>() : DataProvider.GetRoleActionList(selected.id);
            model.PermissionGroupModels.SelectMany(a => a.Children).Each(a => { a.IsSelected = attachedActions.Contains((VdcActionType)Enum.Parse(typeof(VdcActionType), a.Title)); });
        }

        private void OnSave()
        {
            RoleModel window = (RoleModel)(Window);

            roles role = window.IsNew ? new roles() : (roles)(SelectedItem);

            if (!window.Validate())
                return;

            string newName = window.Name.ValueAs<string>();
            // The case-insensitive compare lets an edited role keep its own name. Renaming "Admin"
            // to "admin" fails the uniqueness check, but the name compares equal to role.name, so
            // the save goes ahead.
            if (!DataProvider.IsRoleNameUnique(newName) && string.Compare(newName, role.name, true) != 0)
            {
                window.Name.IsValueValid = false;
                window.Name.ValueInvalidityReasons.Add("Name must be unique.");

                return;
            }

            role.name = (string)window.Name.Value;
            role.description = (string)window.Description.Value;

            var newSelectedActions = window.PermissionGroupModels.SelectMany(a => a.Children).Where(a => a.IsSelected.Value).Select(a => (VdcActionType)Enum.Parse(typeof(VdcActionType), a.Title)).ToList();

            VdcReturnValueBase res;
            if (window.IsNew)
            {
                res = Frontend.RunAction(VdcActionType.AddRoleWithActions
                                    , new RoleWithMultipleActionsParameters(role, newSelectedActions));
            }
            else
            {
                // For an existing role, the update and the action changes are sent separately.
                // With stored actions {A, B} and selected {B, C}, A is detached, C is attached and
                // B stays as it is.
                res = Frontend.RunAction(VdcActionType.UpdateRole, new RolesOperationsParameters(role));

                var attachedActions = DataProvider.GetRoleActionList(role.id);
                Frontend.RunMultipleActions(VdcActionType.DetachActionFromRole, attachedActions.Except(newSelectedActions).Select(a => (VdcActionParametersBase)new RolesActionMapParameters(new roles_actions(a, role.id))).ToList());

                // Attaching is skipped when nothing is selected, while detaching always runs,
                // possibly with an empty list.
                if (newSelectedActions.Count > 0)
                    Frontend.RunMultipleActions(VdcActionType.AttachActionToRole, newSelectedActions.Except(attachedActions).Select(a => (VdcActionParametersBase)new RolesActionMapParameters(new roles_actions(a, role.id))).ToList());
            }

            // The dialog stays open unless the main action succeeded. For an edit, only the
            // UpdateRole result counts here, not the attach or detach batches.
            if (res != null && res.Succeeded)
                Cancel();
        }

        private void Cancel()
        {
            if (Window != null)
            {
                WindowDecorator.SetIsOpen(Window, false);
                Window = null;
            }
        }

        #region ActionAvailability

        protected override void OnSelectedItemChanged()
        {
            base.OnSelectedItemChanged();
            UpdateActionAvailability();
        }

        protected override void SelectedItemsChanged()
        {
            base.SelectedItemsChanged();
            UpdateActionAvailability();
        }

        private void UpdateActionAvailability()
        {
            EditCommand.IsExecutionAllowed = SelectedItems != null && SelectedItems.Count == 1;
            // Remove needs at least one selected role and no read-only role among them. Edit needs
            // exactly one selected role.
            RemoveCommand.IsExecutionAllowed = SelectedItems != null && SelectedItems.Count > 0 && SelectedItems.Cast<roles>().FirstOrDefault((a) => a.is_readonly) == null;
        }

        #endregion
    }
}
