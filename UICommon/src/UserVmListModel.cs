/*
 * Lists the VMs attached to one directory user or group and lets VMs be attached or detached.
 * Setting the user or renaming it reruns a search filtered by the user's name. Attach and Detach
 * open a dialog kept in Window. Its OK command submits the matching backend actions in bulk for
 * the chosen VMs, picking the group or user action type from Entity.IsGroup, and its Cancel closes
 * the dialog. Detach availability is recomputed when the selection or the user's name changes.
 */
using System.ComponentModel;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

using Unity;
using VdcDAL;
using VdcCommon;
using VdcCommon.VdcAction;
using VdcFrontend;
using VdcCommon.Users;

namespace UI.Common
{
    public class UserVmListModel : VmListModel
    {

        public UICommand AttachCommand { get; private set; }
        public UICommand DetachCommand { get; private set; }

        public DbUser Entity
        {
            get { return base.Entity as DbUser; }
            set { base.Entity = value; }
        }


        public UserVmListModel(IUnityContainer container)
            : base(container)
        {
            Title = "Virtual Machines";

            AttachCommand = new UICommand(Attach);
            DetachCommand = new UICommand(Detach);

            // Computes Detach's initial state; with no selected item the count is zero, so Detach
            // is not allowed.
            UpdateActionAvailability();
        }

        #region Command Handler

        void Attach()
        {
            FindDesktopModel findDesktopModel = Container.Resolve<FindDesktopModel>();
            Window = findDesktopModel;
            findDesktopModel.Title = "Add Desktop(s) to User/AD Group";
            findDesktopModel.ExcludeItems = Items;

            // Display Window.
            WindowDecorator.SetIsOpen(findDesktopModel, true);
            WindowDecorator.SetCommands(findDesktopModel, new UICommand[]
            {
                new UICommand(OnAttach) { Title = "OK", IsDefault = true },
                new UICommand(Cancel) { Title = "Cancel", IsCancel = true }
            });
        }

        void OnAttach()
        {
            FindDesktopModel findDesktopModel = (FindDesktopModel)Window;

            // A null selection list closes the dialog without a backend call; otherwise VMs are
            // taken from each picker item's selected flag, not from SelectedItems.
            if (findDesktopModel.SelectedItems == null)
            {
                Cancel();
                return;
            }

            // Get selected VMs.
            List<VM> selectedVms = findDesktopModel.Items.Cast<EntityModel>().Where(a => a.GetIsSelected()).Select(a => (VM)a.Entity).ToList();

            // Groups and users need different action types and parameter shapes: a group is
            // described by id, name and domain, and a user by id, username and domain.
            if (Entity.IsGroup)
            {
                // Attach selected VMs to AD Group.
                Frontend.RunMultipleActions(VdcActionType.AttachVmToAdGroup,
                    selectedVms.Select(a => (VdcActionParametersBase)new VmToAdGroupParameters(a.vm_guid, new ad_groups(Entity.user_id, Entity.name, Entity.domain))).ToList());
            }
            else
            {
                // Attach selected VMs to User.
                Frontend.RunMultipleActions(VdcActionType.AttachVmToUser,
                    selectedVms.Select(a => (VdcActionParametersBase)new VmToUserParameters(new VdcUser(Entity.user_id, Entity.username, Entity.domain), a.vm_guid)).ToList());
            }

            // The dialog closes once the actions are submitted; their results are not examined
            // here.
            Cancel();
        }

        void Detach()
        {
            ConfirmationModel confirmationModel = Container.Resolve<ConfirmationModel>();
            Window = confirmationModel;
            confirmationModel.Title = "Detach Virtual Machine(s)";
            confirmationModel.Message = "Are you sure you want to Detach from the user the following Virtual Machine(s)";
            // The confirmation shows names from the list's current selection, which OnDetach reads
            // again when OK is pressed.
            confirmationModel.Items = SelectedItems.Cast<VM>().Select(a => a.vm_name);

            // Display Window.
            WindowDecorator.SetIsOpen(confirmationModel, true);
            WindowDecorator.SetCommands(confirmationModel, new UICommand[]
            {
                new UICommand(OnDetach) { Title = "OK", IsDefault = true },
                new UICommand(Cancel) { Title = "Cancel", IsCancel = true }
            });
        }

        void OnDetach()
        {
            List<VM> selectedVms = SelectedItems.Cast<VM>().ToList();
            // Both detach actions take the same parameters, user id plus VM id, so one list serves
            // either branch.
            var paramenters = selectedVms.Select(a => (VdcActionParametersBase)new VmToAdElementParameters(Entity.user_id, a.vm_guid)).ToList();

            if (Entity.IsGroup)
            {
                // Detach VMs from AD Group.
                Frontend.RunMultipleActions(VdcActionType.DetachVmFromAdGroup, paramenters);
            }
            else
            {
                // Detach VMs from User.
                Frontend.RunMultipleActions(VdcActionType.DetachVmFromUser, paramenters);
            }

            Cancel();
        }

        #endregion

        protected override void OnEntityChanged()
        {
            base.OnEntityChanged();

            SearchCommand.Execute();
        }

        protected override void Search()
        {
            if (Entity != null)
            {
                SearchString = string.Format("VMs: users.name={0}", Entity.name);
                base.Search();
            }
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
                UpdateActionAvailability();
            }
        }

        void UpdateActionAvailability()
        {
            // Uses the selection only when SelectedItem is also set; otherwise an empty list gives
            // a count of zero and Detach is not allowed.
            var items = SelectedItems != null && SelectedItem != null ? SelectedItems : new ArrayList();

            // Besides a non-empty selection, the action utilities must accept the items for
            // DetachVmFromUser.
            DetachCommand.IsExecutionAllowed = items.Count > 0 &&
                VdcActionUtils.CanExecute(items, typeof(DbUser), VdcActionType.DetachVmFromUser);
        }
    }
}
