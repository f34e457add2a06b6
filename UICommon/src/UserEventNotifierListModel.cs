/*
 * Shows a user's event subscriptions and lets them be edited in a notification window. Changing
 * the user reruns the search, which loads the subscriptions into Items. ManageEvents builds a
 * group-and-event selection tree pre-checked from Items and opens it with OK and Cancel. OnSave
 * turns the previous subscriptions and the checked events into remove and add actions, then closes
 * the window through Cancel.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Unity;
using VdcCommon;
using VdcDAL;
using VdcFrontend;
using VdcCommon.VdcAction;
using VdcCommon.VdcQueries;
using UI.Common.Models.Common;
using System.Collections.Specialized;

namespace UI.Common {
    public class UserEventNotifierListModel : SearchableListModel {

        public UICommand ManageEventsCommand { get; private set; }
        public UICommand ManageTagsCommand { get; private set; }

        public DbUser Entity {
            get { return base.Entity as DbUser; }
            set { base.Entity = value; }
        }

        public Model Window { get; private set; }

        public UserEventNotifierListModel(IUnityContainer container):base(container) {
            Title = "Event Notifier";

            ManageEventsCommand = new UICommand(ManageEvents);
            ManageTagsCommand = new UICommand(ManageTags);
        }

        protected override void OnEntityChanged() {
            base.OnEntityChanged();
            SearchCommand.Execute();
        }
        protected override void Search() {
            // With no user the search is skipped and Items keeps its current contents.
            if (Entity != null) {
                base.Search();
            }
        }

        protected override void SyncSearch() {
            base.SyncSearch();
            VdcQueryReturnValue qr = Frontend.RunQuery(VdcQueryType.GetEventSubscribersBySubscriberId, new GetEventSubscribersBySubscriberIdParameters(Entity.user_id));
            if (qr != null && qr.Succeeded) {
                // A null or failed query gives an empty list instead of null.
                Items = (List<event_subscriber>)qr.ReturnValue;
            }
            else {
                Items = new List<event_subscriber>();
            }
        }

        protected override void AsyncSearch() {
            base.AsyncSearch();
            ObservableCollection<IVdcQueryable> eventsUnderTag;
            // Items is bound to the collection returned by the registered query.
            AsyncSearchId = Frontend.RegisterQuery(VdcQueryType.GetEventSubscribersBySubscriberId, new GetEventSubscribersBySubscriberIdParameters(Entity.user_id), out eventsUnderTag);
            Items = eventsUnderTag;
        }

        private void ManageTags() {
            
        }

        void ManageTagsModel_SelectedTagsChanged(object sender, NotifyCollectionChangedEventArgs e) {
              
        }

        private void ManageEvents() {
            var model = Container.Resolve<EventNotificationModel>();
            model.Title = "Add Event Notification";

            // Get event notifications list
            var eventGroups = DataProvider.GetEventNotificationTypeList();

            // Get all available notification events
            var events = DataProvider.GetAvailableNotificationEvents();

            // Event translator
            var eventGroupTranslator = EnumTranslator.Create<EventNotificationEntity>();
            var eventTranslator = EnumTranslator.Create<AuditLogType>();

            // select all node 
            var eventGroupModels = new List<SelectionTreeNodeModel>();

            // Current subscriptions
            var currentSubscriptions = Items == null ? new List<event_subscriber>() : Items.Cast<event_subscriber>().ToList();

            foreach (var eventGroup in eventGroups) {
                // add group stab entity
                eventGroupModels.Add(new SelectionTreeNodeModel {
                    Title = eventGroup.ToString(),
                    Description = eventGroupTranslator.ContainsKey(eventGroup) ? eventGroupTranslator[eventGroup] : eventGroup.ToString()
                });

                // add every event
                foreach (var logtype in events[eventGroup]) {
                    // Initializers run in order, so IsSelectedNotificationPrevent is set before
                    // IsSelected, and the flag is cleared only after the node joins its parent's
                    // Children. An event is preselected when any current subscription's
                    // event_up_name equals the AuditLogType name. Both translators fall back to
                    // the enum name when they have no text.
                    var newevent = new SelectionTreeNodeModel {
                        Title = logtype.ToString(),
                        Description = eventTranslator.ContainsKey(logtype) ? eventTranslator[logtype] : logtype.ToString(),
                        Parent = eventGroupModels[eventGroupModels.Count - 1],
                        IsSelectedNotificationPrevent = true,
                        IsSelected = currentSubscriptions.Count(a => a.event_up_name.Equals(logtype.ToString())) > 0
                    };
                    eventGroupModels[eventGroupModels.Count - 1].Children.Add(newevent);
                    newevent.IsSelectedNotificationPrevent = false;
                }

                // Propagate selection up
                if (eventGroupModels[eventGroupModels.Count - 1].Children.Count > 0) {
                    // Once all of a group's events are added, the group's state is updated once
                    // from its first child; a group with no events is skipped.
                    eventGroupModels[eventGroupModels.Count - 1].Children[0].UpdateParentSelection();
                }
            }

            model.EventGroupModels = eventGroupModels;

            // The user's own email takes precedence. Otherwise the first existing subscription's
            // address is used, and with neither the field is left unchanged.
            if (!string.IsNullOrEmpty(Entity.email)) {
                model.Email.Value = Entity.email;
            }
            else if (currentSubscriptions.Count() > 0) {
                model.Email.Value = currentSubscriptions[0].method_address;
            }

            Window = model;
            WindowDecorator.SetIsOpen(model, true);

            // Set window commands
            {
                var commands = new List<UICommand>();
                commands.Add(new UICommand(OnSave) { Title = "OK", IsDefault = true });
                commands.Add(new UICommand(Cancel) { Title = "Cancel", IsCancel = true });
                WindowDecorator.SetCommands(model, commands);
            }
        }

        private void OnSave() {
            EventNotificationModel model = (EventNotificationModel)Window;

            // An invalid form keeps the window open.
            if (!model.Validate()) {
                return;
            }

            var user = Entity;

            // Create lists of actions
            List<VdcActionParametersBase> toAddList = new List<VdcActionParametersBase>();
            List<VdcActionParametersBase> toRemoveList = new List<VdcActionParametersBase>();

            // List of Selected Items
            var selectedList = from a in model.EventGroupModels.SelectMany(a => a.Children)
                               where a.IsSelected.GetValueOrDefault() && a.IsSelected != null
                               select a;

            // Each checked event becomes an add that uses the window's email. IsSelected is a
            // nullable bool, and only true counts.
            selectedList.Each(a => toAddList.Add(new EventSubscriptionParametesBase(new event_subscriber(a.Title, 0, model.Email.ValueAs<string>(),
                        user.user_id, string.Empty), string.Empty)));

            // List of items that were attached
            var previousItems = Items != null ? Items.Cast<event_subscriber>().ToList() : new List<event_subscriber>();

            // Create list of items to remove
            previousItems.Each(a => toRemoveList.Add(new EventSubscriptionParametesBase(new event_subscriber(a.event_up_name, 0, a.method_address,
                         a.subscriber_id, string.Empty), string.Empty)));

            // Remove parameters only if there is something to walk on
            if (toRemoveList.Count > 0) {
                // Every previous subscription is removed before the checked set is added, so an
                // event left checked is removed and re-added with the current email. With A and B
                // subscribed and B and C checked, A and B are removed and then B and C are added.
                Frontend.RunMultipleActions(VdcActionType.RemoveEventSubscription, toRemoveList);
            }

            if (toAddList.Count > 0) {
                Frontend.RunMultipleActions(VdcActionType.AddEventSubscription, toAddList);
            }

            // The window closes once both batches are issued.
            Cancel();
        }

        void Cancel() {
            if (Window != null) {
                WindowDecorator.SetIsOpen(Window, false);
                // Clearing Window makes repeated calls do nothing.
                Window = null;
            }
        }

        protected override void OnSelectedItemChanged() {
            base.OnSelectedItemChanged();
            UpdateActionAvailability();
        }

        protected override void SelectedItemsChanged() {
            base.SelectedItemsChanged();
            UpdateActionAvailability();
        }

        void UpdateActionAvailability() {
            // Managing events needs no selection. Managing tags needs at least one selected item,
            // and a null SelectedItems counts as none.
            ManageEventsCommand.IsExecutionAllowed = true;
            IList items = (SelectedItems as IList) ?? new ArrayList();
            ManageTagsCommand.IsExecutionAllowed = (items.Count > 0);
        }
    }
}
