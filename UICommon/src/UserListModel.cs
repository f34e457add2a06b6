/*
 * Lists users and groups found by a "Users:" search and drives the dialogs that act on the
 * selection. Each command (add, remove, assign tags, run custom action) resolves a dialog model
 * from the container, stores it in Window, opens it and attaches OK and Cancel commands. The OK
 * handler reads Window and the current SelectedItems, runs backend actions through Frontend, then
 * Cancel closes the dialog and clears Window. Search rebuilds CustomActions, whose Executed events
 * open the custom-action confirmation, and selection changes recompute which commands are allowed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using VdcCommon;
using VdcCommon.Interfaces;
using VdcCommon.VdcAction;
using VdcCommon.VdcQueries;
using VdcCommon.Users;
using VdcDAL;
using VdcFrontend;
using Unity;

namespace UI.Common
{

    public class UserListModel : SearchableListModel
    {

        public UICommand AddCommand { get; private set; }
        public UICommand RemoveCommand { get; private set; }
        public UICommand AssignTagsCommand { get; private set; }

        /// <summary>
        /// Holds the dialog model that is currently open; each OK handler casts it back to the type
        /// its opener stored, and Cancel closes it and sets it to null.
        /// </summary>
        public Model Window { get; protected set; }

        private List<CustomActionModel> customActions;
        public List<CustomActionModel> CustomActions
        {
            get { return customActions; }
            set
            {
                if (customActions != value)
                {
                    customActions = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("CustomActions"));
                }
            }
        }

        /// <summary>
        /// User ids of the selection as objects, or an empty array when nothing is selected; passed
        /// to the custom action as its targets.
        /// </summary>
        protected object[] SelectedKeys
        {
            get { return SelectedItems != null ? SelectedItems.Cast<DbUser>().Select(a => a.user_id).Cast<object>().ToArray() : new object[0]; }
        }

        public UserListModel(IUnityContainer container)
            : base(container)
        {
            Title = "Users";
            DefaultSearchString = "Users:";
            // Starts with the default query so the first search lists users.
            SearchString = DefaultSearchString;
            AddCommand = new UICommand(Add);
            RemoveCommand = new UICommand(Remove);
            AssignTagsCommand = new UICommand(AssignTags);
            CustomActions = new List<CustomActionModel>();
            UpdateActionAvailability();

            SearchNextPageCommand.IsAvailable = true;
            SearchPreviousPageCommand.IsAvailable = true;
        }

        /// <summary>
        /// Marks the tag tree from the backend's current state before opening it; the walk starts
        /// at the first top-level item and recurses through Children, so it needs at least one item
        /// in the tag list.
        /// </summary>
        private void AssignTags()
        {
            TagListModel tagListModel = Container.Resolve<TagListModel>();
            Window = tagListModel;
            tagListModel.Title = "Assign Tags";

            //Get the list of attached tags for the selected user(s)
            IDictionary<int, bool> attachedTags = GetAttachedTagsToSelectedUsers();

            //Select ony the attached tabs
            tagListModel.Items.Cast<TagModel>().First().EachRecursive(a => a.Children, (a, b) =>
            {
                // Tags attached to none of the selected users are left with whatever Selection the
                // tag list gave them.
                if (attachedTags.ContainsKey(a.Id))
                {
                    if (attachedTags[a.Id]) //Fully attached, mark as checked
                        a.Selection = true;
                    else //Partially attached, uncheck but mark as partially attached
                        a.Selection = null;
                }
            });           
            
            WindowDecorator.SetIsOpen(tagListModel, true);

            WindowDecorator.SetCommands(tagListModel,
                new UICommand(OnAssignTags) { Title = "OK", IsDefault = true },
                new UICommand(Cancel) { Title = "Cancel", IsCancel = true });            
        }

        /// <summary>
        /// Gets a dictionary which will contain all the attached tags to the selected users
        /// The value of the dictionary will be whether the tag is attached to all users (true) or only to some of them (false)
        /// </summary>
        /// <returns>An indication for each attached tag whether it's fully attached or partially attached to the selected users</returns>
        private IDictionary<int, bool> GetAttachedTagsToSelectedUsers()
        {
            var tags = new Dictionary<int, bool>();

            //Get only the attached tags to the selected users
            var userIds = SelectedItems.Cast<DbUser>().Select(a => a.user_id).ToList();
            // One backend lookup per selected user; the flattened list keeps repeats so each tag's
            // occurrences can be counted. Example: three users where tag 5 appears for all three
            // and tag 7 for one gives {5: true, 7: false}.
            var allAttachedTags = userIds.SelectMany(a => DataProvider.GetAttachedTagsToUser(a)).ToList();
            var attachedTags = allAttachedTags.Distinct(new TagsEqualityComparer()).ToList();

            //Check whether the Tag is fully attachect or partially attached (and especially not)
            attachedTags.Each(
                a => tags.Add(
                        a.tag_id,
                        (allAttachedTags.Count(b => b.tag_id == a.tag_id) == userIds.Count()) ? true : false
                ));

            return tags;
        }

        /// <summary>
        /// Compares the tree with attachment state read fresh from the backend. A checked tag that
        /// is missing or only partial is attached to all selected users, an unchecked tag attached
        /// to any of them is detached, and a null (partial) tag is left alone. Example: tag 7
        /// partial and checked gives an attach, and tag 5 full and unchecked gives a detach.
        /// </summary>
        private void OnAssignTags()
        {
            TagListModel tags = (TagListModel)Window;
            List<Guid> userIds = SelectedItems.Cast<DbUser>().Select(a => a.user_id).ToList();

            //Get the list of attached tags for the selected user(s)
            IDictionary<int, bool> attachedTags = GetAttachedTagsToSelectedUsers();

            //Calculate what Tags should be attached and what should be dettached from all user
            List<int> tagsToAttach = new List<int>();
            List<int> tagsToDetach = new List<int>();
            tags.Items.Cast<TagModel>().First().EachRecursive(a => a.Children, (a, b) =>
            {
                if (a.Selection == true && (!attachedTags.ContainsKey(a.Id) || attachedTags[a.Id] == false))
                {
                    tagsToAttach.Add(a.Id);
                }
                else if (a.Selection == false && attachedTags.ContainsKey(a.Id))
                {
                    tagsToDetach.Add(a.Id);
                }
            });                        

            //Now attach and detach as needed                       
            Frontend.RunMultipleActions(VdcActionType.AttachUserToTag, 
                tagsToAttach.Select(a => new AttachEntityToTagParameters(a, userIds)).ToList<VdcActionParametersBase>());
            // Each tag id becomes one parameter object naming every selected user; the detach
            // batch is sent after the attach batch.
            Frontend.RunMultipleActions(VdcActionType.DetachUserFromTag, 
                tagsToDetach.Select(a => new AttachEntityToTagParameters(a, userIds)).ToList<VdcActionParametersBase>());

            // Closes the tag dialog without looking at the action results.
            Cancel();
        }

        private void Add()
        {
            AdElementListModel adElementListModel = Container.Resolve<AdElementListModel>();
            Window = adElementListModel;
            adElementListModel.Title = "Add Users and Groups";
            // Passes the current user list to the picker as ExcludeItems.
            adElementListModel.ExcludeItems = DataProvider.GetUserList();
            WindowDecorator.SetIsOpen(adElementListModel, true);

            WindowDecorator.SetCommands(adElementListModel,
                new UICommand(OnAdd) { Title = "OK", IsDefault = true },
                new UICommand(Cancel) { Title = "Cancel", IsCancel = true });
        }

        private void Remove()
        {
            ConfirmationModel confirmationModel = Container.Resolve<ConfirmationModel>();
            Window = confirmationModel;
            confirmationModel.Title = "Remove User(s)";
            confirmationModel.Message = "User(s)";
            // Lists the selected names for confirmation; OnRemove reads SelectedItems again rather
            // than this list, so removal applies to whatever is selected when OK is pressed.
            confirmationModel.Items = SelectedItems.Cast<DbUser>().Select(a => a.name);
            WindowDecorator.SetIsOpen(confirmationModel, true);

            WindowDecorator.SetCommands(confirmationModel,
                new UICommand(OnRemove) { Title = "OK", IsDefault = true },
                new UICommand(Cancel) { Title = "Cancel", IsCancel = true });
        }

        public override bool IsSearchStringMatch(string searchString)
        {
            // Accepts any search that begins with "user" after trimming and lowering, so " Users:
            // name=x" matches.
            return searchString.Trim().ToLower().StartsWith("user");
        }

        protected override void SyncSearch()
        {
            base.SyncSearch();
            // Fetches at most SearchPageSize users; on a failed or null result Items becomes an
            // empty list rather than null.
            VdcQueryReturnValue vdcQueryReturnValue = Frontend.RunQuery(VdcQueryType.Search, new SearchParameters(SearchString, SearchType.DBUser) { MaxCount = SearchPageSize });
            if (vdcQueryReturnValue != null && vdcQueryReturnValue.Succeeded)
            {
                Items = ((List<IVdcQueryable>)vdcQueryReturnValue.ReturnValue).Cast<DbUser>().ToList();
            }
            else
            {
                Items = new List<DbUser>();
            }
        }

        protected override void InitDetailModels()
        {
            base.InitDetailModels();

            // Order here is the tab order. When the license has desktops, UserVmListModel is
            // inserted at index 2, between permissions and events, which keeps the event notifier
            // last as its inline comment requires.
            DetailModels = new ObservableCollection<EntityModel>
            {
                Container.Resolve<UserGeneralModel>(),
                Container.Resolve<UserPermissionListModel>(),
                Container.Resolve<UserEventListModel>(),
                Container.Resolve<UserGroupListModel>(),
                Container.Resolve<UserEventNotifierListModel>() //Must be placed last because it has a "notify subscription bool"
            };
            if (DataProvider.IsLicenseHasDesktops())
            {
                DetailModels.Insert(2, Container.Resolve<UserVmListModel>());
            }
        }

        protected override void AsyncSearch()
        {
            base.AsyncSearch();
            ObservableCollection<IVdcQueryable> items;
            // Registers a search whose results arrive in the returned collection; the id is kept
            // in AsyncSearchId.
            AsyncSearchId = Frontend.RegisterSearch(SearchString, SearchType.DBUser, SearchPageSize, out items);
            Items = items;
        }

        /// <summary>
        /// Carries the custom action chosen in executeAction to OnExecuteAction after confirmation.
        /// </summary>
        private int _actionId;
        /// <summary>
        /// Handles each CustomActionModel's Executed event by casting the sender to
        /// CustomActionModel; the prompt lists the selected users by username, or leaves out the
        /// list when SelectedItems is null.
        /// </summary>
        void executeAction(object sender, EventArgs e)
        {
            ConfirmationModel confirmationModel = Container.Resolve<ConfirmationModel>();
            Window = confirmationModel;
            _actionId = (sender as CustomActionModel).ActionId;

            confirmationModel.Title = "Run Custom Action";
            if (SelectedItems != null)
            {
                confirmationModel.Message = string.Format("Are you sure you want to run the Custom Action '{0}' on following User(s)?", (sender as CustomActionModel).Name.Value);
                confirmationModel.Items = SelectedItems.Cast<DbUser>().Select(a => a.username);
            }
            else
                confirmationModel.Message = string.Format("Are you sure you want to run the Custom Action '{0}'?", (sender as CustomActionModel).Name.Value);
            WindowDecorator.SetIsOpen(confirmationModel, true);

            WindowDecorator.SetCommands(confirmationModel,
                new UICommand(OnExecuteAction) { Title = "OK", IsDefault = true },
                new UICommand(Cancel) { Title = "Cancel", IsCancel = true });
        }

        private void OnExecuteAction()
        {
            // SelectedKeys is read now, so the action targets the selection at confirmation time,
            // or an empty array if there is none.
            Frontend.RunAction(VdcActionType.RunCustomAction, new RunCustomActionParameters(_actionId, SelectedKeys));
            Cancel();
        }

        /// <summary>
        /// Each search rebuilds CustomActions from the Users tab definitions; Clear empties the
        /// list in place, so the CustomActions setter does not run and no change notification is
        /// raised.
        /// </summary>
        protected override void Search()
        {
            base.Search();
            CustomActions.Clear();

            var customActions = DataProvider.GetCustomActionList(TabType.Users);
            CustomActionModel tmpAction;
            foreach (var rAction in customActions)
            {
                tmpAction = new CustomActionModel();
                tmpAction.Name.Value = rAction.action_name;
                tmpAction.Description.Value = rAction.description;
                tmpAction.Path.Value = rAction.path;
                tmpAction.ActionId = rAction.action_id;
                tmpAction.Executed += new EventHandler(executeAction);
                CustomActions.Add(tmpAction);
            }
        }

        /// <summary>
        /// Does nothing when no dialog is open; otherwise closes it and clears Window so the next
        /// command starts fresh.
        /// </summary>
        protected void Cancel()
        {
            if (Window != null)
            {
                WindowDecorator.SetIsOpen(Window, false);
                Window = null;
            }
        }

        private void OnAdd()
        {
            AdElementListModel adElementListModel = (AdElementListModel)Window;
            // With a null SelectedItems the dialog just closes without adding anything.
            if (adElementListModel.SelectedItems == null)
            {
                Cancel();
                return;
            }


            // The entries added are those Selector marks as selected, not those in SelectedItems;
            // each entry's Entity is cast to DbUser.
            var users = adElementListModel.Items.Cast<EntityModel>().Where(Selector.GetIsSelected).Select(a => (DbUser)a.Entity).ToList();
            // Every chosen user and group gets a permission with this one role.
            roles role = adElementListModel.Role.ValueAs<roles>();
            
            // Individual users are described with a VdcUser and, in the next loop, groups with
            // ad_groups; each AddPermission call is sent separately.
            foreach (var dbUser in users.Where(a => !a.IsGroup))
            {
                Frontend.RunAction(VdcActionType.AddPermission, new PermissionsOperationsParametes(new permissions()
                {
                    ad_element_id = dbUser.user_id,
                    role_id = role.id
                }, new VdcUser(dbUser.user_id, dbUser.username, dbUser.domain)));
            }
            
            foreach (var dbUser in users.Where(a => a.IsGroup))
            {
                Frontend.RunAction(VdcActionType.AddPermission, new PermissionsOperationsParametes(new permissions()
                {
                    ad_element_id = dbUser.user_id,
                    role_id = role.id
                }, new ad_groups(dbUser.user_id, dbUser.name, dbUser.domain)));
            }

            Cancel();
        }

        private void OnRemove()
        {
            // Users and groups are removed with different action types, and each batch is sent
            // only when it has members. Example: two users and one group give one RemoveUser batch
            // of two and one RemoveAdGroup batch of one.
            IEnumerable<DbUser> dbUser = SelectedItems.Cast<DbUser>();
            IEnumerable<DbUser> users = dbUser.Where(a => !a.IsGroup);
            if (users.Count() > 0)
            {
                Frontend.RunMultipleActions(VdcActionType.RemoveUser, users.Select(a => (VdcActionParametersBase)new AdElementParametersBase(a.user_id)).ToList());
            }

            IEnumerable<DbUser> group = dbUser.Where(a => a.IsGroup);
            if (group.Count() > 0)
            {
                Frontend.RunMultipleActions(VdcActionType.RemoveAdGroup, group.Select(a => (VdcActionParametersBase)new AdElementParametersBase(a.user_id)).ToList());
            }

            Cancel();
        }

        /// <summary>
        /// Both single and multiple selection changes refresh command availability.
        /// </summary>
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

        /// <summary>
        /// A null selection counts as empty. Removal also needs VdcActionUtils to allow RemoveUser
        /// for the selected DbUser items, while tag assignment needs only a non-empty selection.
        /// </summary>
        private void UpdateActionAvailability()
        {
            IList selectedItems = SelectedItems ?? new ArrayList();

            RemoveCommand.IsExecutionAllowed = selectedItems.Count > 0 && VdcActionUtils.CanExecute(selectedItems, typeof(DbUser), VdcActionType.RemoveUser);
            AssignTagsCommand.IsExecutionAllowed = selectedItems.Count > 0;
        }
    }
}
