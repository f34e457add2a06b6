/*
 * Lists the users and groups assigned to the VM pool held in Entity and attaches or detaches them.
 * A new pool or a pool rename reruns a search built from the pool name. Attach and Detach open
 * dialogs stored in Window. Their OK handlers split the chosen entries into single users and
 * groups by IsGroup and send one batch of actions per kind, using the time-lease actions when the
 * pool type is TimeLease. They then close the dialog through Cancel. Detach is enabled only while
 * something is selected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Unity;
using VdcCommon.VdcAction;
using VdcDAL;
using VdcFrontend;

namespace UI.Common
{
    public class PoolUserListModel : UserListModel
    {

        public UICommand AttachCommand { get; private set; }
        public UICommand DetachCommand { get; private set; }


        public new vm_pools Entity
        {
            get { return base.Entity as vm_pools; }
            set { base.Entity = value; }
        }

        public PoolUserListModel(IUnityContainer container)
            : base(container)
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
        }

        protected override void Search()
        {
            if (Entity != null)
            {
                // Pool p1 gives the query users: pool="p1", with the name quoted.
                SearchString = String.Format("users: pool=\"{0}\"", Entity.vm_pool_name);
                base.Search();
            }
        }

        /// <summary>
        /// Whenever we change the pool name we need to update the Users tab
        /// </summary>
        protected override void EntityPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.EntityPropertyChanged(sender, e);
            if (e.PropertyName == "vm_pool_name")
            {
                SearchCommand.Execute();
            }
         }

        void Detach()
        {
            ConfirmationModel window = Container.Resolve<ConfirmationModel>();
            Window = window;
            window.Title = "Remove User(s) from Pool";
            window.Message = "Are you sure you want to Detach the following User(s) from the Pool?";
            // The confirmation dialog lists the selected entries by name only.
            window.Items = SelectedItems.Cast<VdcDAL.DbUser>().Select(a => a.name);
            WindowDecorator.SetIsOpen(window, true);

            WindowDecorator.SetCommands(window, new[] {
                new UICommand(OnDetach) { Title = "OK", IsDefault = true },
                new UICommand(Cancel) { Title = "Cancel", IsCancel = true }
            });
        }

        void OnDetach()
        {
            // Both lists come from this list's current selection, not from the dialog.
            List<VdcDAL.DbUser> users = SelectedItems.Cast<VdcDAL.DbUser>().Where(a => !a.IsGroup).ToList();
            List<VdcDAL.DbUser> adGroups = SelectedItems.Cast<VdcDAL.DbUser>().Where(a => a.IsGroup).ToList();
            // Time-leased pools use their own detach actions, each given a false flag; other pools
            // use the standard ones. Argument order differs by kind: user parameters take (pool
            // id, user id), group parameters take (group id, pool id).
            if(Entity.vm_pool_type != VmPoolType.TimeLease)
            {
                Frontend.RunMultipleActions(VdcActionType.DetachVmPoolFromUser,
                    users.Select(a => new VmPoolSimpleUserParameters(Entity.vm_pool_id, a.user_id)).Cast<VdcActionParametersBase>().ToList());
                Frontend.RunMultipleActions(VdcActionType.DetachVmPoolFromAdGroup,
                    adGroups.Select(a => new VmPoolToAdElementParameters(a.user_id, Entity.vm_pool_id)).Cast<VdcActionParametersBase>().ToList());
            }
            else
            {
                Frontend.RunMultipleActions(VdcActionType.DetachUserFromTimeLeasedPool,
                    users.Select(a => new DetachUserFromTimeLeasedPoolParameters(Entity.vm_pool_id, a.user_id, false)).Cast<VdcActionParametersBase>().ToList());
                Frontend.RunMultipleActions(VdcActionType.DetachAdGroupFromTimeLeasedPool,
                    adGroups.Select(a => new DetachAdGroupFromTimeLeasedPoolParameters(a.user_id, Entity.vm_pool_id, false)).Cast<VdcActionParametersBase>().ToList());
            }
            Cancel();
        }

        void Attach()
        {
            AdElementListModel window = Container.Resolve<AdElementListModel>();
            Window = window;
            window.Title = "Add User(s) to Pool";

            // The role picker is hidden, and the entries already in Items are passed as
            // ExcludeItems.
            window.Role.IsAvailable = false;
            window.ExcludeItems = Items;
            WindowDecorator.SetIsOpen(window, true);

            WindowDecorator.SetCommands(window, new[] {
                new UICommand(OnAttach) { Title = "OK", IsDefault = true },
                new UICommand(Cancel) { Title = "Cancel", IsCancel = true }
            });
        }

        void OnAttach()
        {
            AdElementListModel window = (AdElementListModel)Window;

            // A null selection closes the dialog with no actions. Otherwise the chosen entries are
            // read from each item's selected flag, not from SelectedItems.
            if (window.SelectedItems == null)
            {
                Cancel();
                return;
            }

            List<VdcDAL.DbUser> list = window.Items.Cast<EntityModel>().Where(Selector.GetIsSelected).Select(a => (VdcDAL.DbUser)a.Entity).ToList();
            List<VdcDAL.DbUser> users = list.Where(a => !a.IsGroup).ToList();
            List<VdcDAL.DbUser> adGroups = list.Where(a => a.IsGroup).ToList();

            if(Entity.vm_pool_type != VmPoolType.TimeLease)
            {
                // Groups are sent as ad_groups built from id, name and domain; users as VdcUser
                // built from id, username and domain.
                Frontend.RunMultipleActions(VdcActionType.AttachVmPoolToAdGroup,
                    adGroups.Select(a => new VmPoolToAdGroupParameters(Entity.vm_pool_id, new ad_groups(a.user_id, a.name, a.domain), false)).Cast<VdcActionParametersBase>().ToList());
                Frontend.RunMultipleActions(VdcActionType.AttachVmPoolToUser,
                    users.Select(a => new VmPoolUserParameters(Entity.vm_pool_id, new VdcCommon.Users.VdcUser(a.user_id, a.username, a.domain), false)).Cast<VdcActionParametersBase>().ToList());
            }
            else
            {
                // Start is today's midnight plus DefaultStartTime; end is midnight
                // DefaultTimeInDays later plus DefaultEndTime. At 14:30 with start 08:00, 3 days
                // and end 18:00, the lease runs from 08:00 today to 18:00 three days later.
                DateTime now = DateTime.Now;
                DateTime startDate = now - now.TimeOfDay + Entity.DefaultStartTime;
                DateTime endDate = now.AddDays(Entity.DefaultTimeInDays) -now.TimeOfDay + Entity.DefaultEndTime;
                // Each lease map carries the pool id, and the user or group id as its own id.
                Frontend.RunMultipleActions(VdcActionType.AttachAdGroupTimeLeasedPool,
                    adGroups.Select(a => new AttachAdGroupTimeLeasedPoolCommandParameters(
                        new ad_groups(a.user_id, a.name, a.domain), new time_lease_vm_pool_map()
                        {
                            start_time = startDate,
                            end_time = endDate,
                            vm_pool_id = Entity.vm_pool_id,
                            id = a.user_id
                        })).Cast<VdcActionParametersBase>().ToList());
                Frontend.RunMultipleActions(VdcActionType.AttachUserToTimeLeasedPool,
                    users.Select(a => new AttachUserToTimeLeasedPoolParameters(Entity.vm_pool_id, new VdcCommon.Users.VdcUser(a.user_id, a.username, a.domain),
                        new time_lease_vm_pool_map() { start_time = startDate, end_time = endDate, vm_pool_id = Entity.vm_pool_id, id = a.user_id })).Cast<VdcActionParametersBase>().ToList());
            }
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

        void UpdateActionAvailability()
        {
            // With nothing selected the list is empty and Detach is disabled; the cast throws if a
            // selected item is not a DbUser.
            List<VdcDAL.DbUser> users = SelectedItems != null ? SelectedItems.Cast<VdcDAL.DbUser>().ToList() : new List<VdcDAL.DbUser>();

            DetachCommand.IsExecutionAllowed = users.Count > 0;
        }
    }
}
