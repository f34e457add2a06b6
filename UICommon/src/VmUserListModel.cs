/*
 * Lists the users and groups attached to one virtual machine and lets them be attached or
 * detached. A change of VM, or of its name, reruns the user search. Attach and Detach each open a
 * dialog held in Window, and its OK command sends batched backend actions, with one batch for
 * single users and one for groups, split by IsGroup. Both commands are enabled only for a server
 * VM outside any pool, and Detach also needs a selection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VdcDAL;
using Unity;
using System.ComponentModel;
using VdcCommon.VdcAction;
using VdcCommon.VdcQueries;
using VdcFrontend;
using VdcCommon.Users;

namespace UI.Common
{
    public class VmUserListModel : UserListModel
    {
        public UICommand AttachCommand { get; private set; }
        public UICommand DetachCommand { get; private set; }

        public VM Entity
        {
            get { return base.Entity as VM; }
            set { base.Entity = value; }
        }

        public VmUserListModel(IUnityContainer container) : base(container)
        {
            Title = "Users";
            AttachCommand = new UICommand(Attach);
            DetachCommand = new UICommand(Detach);

            UpdateActionAvailability();
        }

        protected override void OnEntityChanged()
        {
            base.OnEntityChanged();
            SearchCommand.Execute();
            UpdateActionAvailability();
        }

        protected override void Search()
        {
            if (Entity != null)
            {
                // Users are found by the VM's name, which is why a change of the entity's name
                // property reruns the search.
                SearchString = String.Format("Users: vm.name={0}", Entity.vm_name);
                base.Search();
            }
        }

        void Detach()
        {
            ConfirmationModel confirmation = Container.Resolve<ConfirmationModel>();
            Window = confirmation;
            confirmation.Title = "Remove User(s)";
            confirmation.Message = "Are you sure you want to Detach the following Users from the Virtual Machine?";
            // The confirmation shows only names; OnDetach reads SelectedItems again when OK is
            // pressed.
            confirmation.Items = SelectedItems.Cast<DbUser>().Select(a=>a.name);

            WindowDecorator.SetIsOpen(confirmation, true);
            WindowDecorator.SetCommands(confirmation,
                new UICommand(OnDetach) { Title = "OK", IsDefault = true },
                new UICommand(Cancel) { Title = "Cancel", IsCancel = true });
        }

        void OnDetach()
        {
            if (Entity != null)
            {
                // Single users and groups need different action types, so the selection is sent as
                // two separate batches.
                Frontend.RunMultipleActions(VdcActionType.DetachVmFromUser,
                    SelectedItems.Cast<DbUser>().Where(a => a.IsGroup == false).Select(a => (VdcActionParametersBase)new VmToAdElementParameters(a.user_id, Entity.vm_guid)).ToList());
                Frontend.RunMultipleActions(VdcActionType.DetachVmFromAdGroup,
                    SelectedItems.Cast<DbUser>().Where(a => a.IsGroup == true).Select(a => (VdcActionParametersBase)new VmToAdElementParameters(a.user_id, Entity.vm_guid)).ToList());
            }

            // Runs after both batches, and also when no VM is set, invoking the same handler as
            // the dialog's Cancel button.
            Cancel();
        }

        void Attach()
        {
            AdElementListModel model = Container.Resolve<AdElementListModel>();
            Window = model;
            model.Title = "Add User(s) to Virtual Machine";
            model.Role.IsAvailable = false;
            // Users already attached are passed as ExcludeItems so the picker can leave them out.
            model.ExcludeItems = Items;

            WindowDecorator.SetIsOpen(model, true);
            WindowDecorator.SetCommands(model,
                new UICommand(OnAttach) { Title = "OK", IsDefault = true },
                new UICommand(Cancel) { Title = "Cancel", IsCancel = true });
        }

        void OnAttach()
        {
            // Window still holds the picker set by Attach, and the cast depends on that.
            AdElementListModel model = (AdElementListModel)Window;

            if (model.SelectedItems == null || Entity == null)
            {
                Cancel();
                return;
            }

            // The attach set is the entries flagged through Selector.GetIsSelected, not
            // SelectedItems, which is only checked for null above.
            List<DbUser> selection = model.Items.Cast<EntityModel>().Where(Selector.GetIsSelected).Select(a => (DbUser)a.Entity).ToList();

            // Groups attach through ad_groups built from the entry's id, name and domain; single
            // users attach through a VdcUser built from id, username and domain.
            Frontend.RunMultipleActions(VdcActionType.AttachVmToAdGroup,
                selection.Where(a => a.IsGroup == true).Select(a => (VdcActionParametersBase)new VmToAdGroupParameters(Entity.vm_guid, new ad_groups(a.user_id, a.name, a.domain))).ToList());

            Frontend.RunMultipleActions(VdcActionType.AttachVmToUser,
                selection.Where(a => a.IsGroup == false).Select(a => (VdcActionParametersBase)new VmToUserParameters(new VdcUser(a.user_id, a.username, a.domain), Entity.vm_guid)).ToList());

            Cancel();
        }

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

        protected override void EntityPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.EntityPropertyChanged(sender, e);
            if (e.PropertyName == "name")
            {
                SearchCommand.Execute();
            }
        }

        void UpdateActionAvailability()
        {
            List<DbUser> items = SelectedItems != null ? SelectedItems.Cast<DbUser>().ToList() : new List<DbUser>();

            // Any VM with a VmPoolId, or whose type is not Server, disables both commands.
            AttachCommand.IsExecutionAllowed = Entity != null && Entity.VmPoolId == null &&
                Entity.vm_type == VmType.Server;

            DetachCommand.IsExecutionAllowed = Entity != null && Entity.VmPoolId == null && items.Count > 0 &&
                Entity.vm_type == VmType.Server;
        }
    }
}
