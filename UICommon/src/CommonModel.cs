/*
 * Holds the application-wide state around the list views: the shared search text, the signed-in
 * user, the bookmark, tag, event and alert models, and which searchable list is active. The
 * constructor resolves these models from the Unity container, starts the event and alert searches,
 * builds the list set with the VM list active, and reads the logged-in user. A search goes from
 * `SearchString` to the first list model whose `IsSearchStringMatch` accepts it; that model
 * becomes active and runs its own search. Changes to the active list's search text flow back into
 * `SearchString`, and tag selection rewrites every list's query before searching again. `About`
 * and `Configure` open a dialog held in `Window`, and `Cancel` closes it.
 */
using System;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Linq;

using VdcCommon;
using VdcCommon.VdcAction;
using VdcCommon.VdcQueries;
using VdcCommon.Users;

using VdcDAL;
using VdcUtils;
using VdcFrontend;

using Unity;

namespace UI.Common
{
	public class CommonModel : Model
	{
		string searchString;
		public string SearchString
		{
			get { return searchString; }
			set 
			{
				if (searchString != value)
				{
					searchString = value;
					// The bookmark list gets the new text before listeners are told of the change,
					// so the two always hold the same query.
					SearchStringChanged();
					OnPropertyChanged(new PropertyChangedEventArgs("SearchString"));
				}
			}
		}

		public UICommand SearchCommand { get; private set; }
		public UICommand ConfigureCommand { get; private set; }
		public UICommand AboutCommand { get; private set; }
		public UICommand SignOutCommand { get; private set; }

        VdcUser loggedInUser;
        public VdcUser LoggedInUser
        {
            get { return loggedInUser; }
            set
            {
                if (loggedInUser != value)
                {
                    loggedInUser = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("LoggedInUser"));                                           
                }               
            }
        }

        public IList<AuditLog> Events { get; set; }        
        
        AuditLog lastEvent;
		public AuditLog LastEvent
        {
			get { return lastEvent; }
			set
			{
                if (lastEvent != value)
				{
                    lastEvent = value;
					OnPropertyChanged(new PropertyChangedEventArgs("LastEvent"));
				}
			}
		}

		/// <summary>
		/// Hides the base `Window` with `new`. It holds the dialog model opened by `About` or
		/// `Configure`, and it is null when no dialog is open.
		/// </summary>
		public new Model Window { get; protected set; }

		public IList<SearchableListModel> ListModels { get; set; }
        

		SearchableListModel activeListModel;
		public SearchableListModel ActiveListModel
		{
			get { return activeListModel; }
			set 
			{
				if (activeListModel != value)
				{
					// Runs before the field is replaced, so the outgoing model arrives as
					// `oldValue` and can be cleared while it is still reachable.
					ActiveListModelChanging(value, ActiveListModel);
					activeListModel = value;
					ActiveListModelChanged();

					OnPropertyChanged(new PropertyChangedEventArgs("ActiveListModel"));
				}
			}
		}

        public CustomActionListModel CustomActionListModel { get; private set; }

        public RoleListModel RoleListModel { get; private set; } 

        public BookmarkListModel BookmarkListModel { get; private set; }

        public TagListModel TagListModel { get; private set; }  

		public SearchableListModel EventListModel { get; private set; }
        public AlertListModel AlertListModel { get; private set; }

		public SearchableListModel AutoCompleteModel { get; private set; }

		protected IUnityContainer Container { get; private set; }

        bool hasSelectedTags;
        public bool HasSelectedTags
        {
            get { return hasSelectedTags; }
            set
            {
                if (hasSelectedTags != value)
                {
                    hasSelectedTags = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("HasSelectedTags"));
                }
            }
        }

        /// <summary>
        /// Starts as an empty delegate, so raising it in `SignOut` needs no null check. The custom
        /// `add` and `remove` accessors only combine handlers into it.
        /// </summary>
        private EventHandler singedOutHandler = delegate { };
        public event EventHandler SingedOut
        {
            add
            {
                singedOutHandler += value;
            }
            remove
            {
                singedOutHandler -= value;
            }
        }

		public CommonModel(IUnityContainer container)
		{
			this.Container = container;

            SearchCommand = new UICommand(Search);            
            AboutCommand = new UICommand(About);
            SignOutCommand = new UICommand(SignOut);            
            ConfigureCommand = new UICommand(Configure);           
			
            //Models
            AutoCompleteModel = Container.Resolve<SearchSuggestModel>();

			BookmarkListModel = Container.Resolve<BookmarkListModel>();
			// Opening a bookmark copies its stored query into `SearchString` and runs the normal
			// search path.
			BookmarkListModel.Navigated += new EventHandler<BookmarkEventArgs>(BookmarkListModel_Navigated);

            TagListModel = Container.Resolve<TagListModel>();
		    TagListModel.PropertyChanged += TagListModel_PropertyChanged;

            EventListModel = Container.Resolve<EventListModel>();
            // The event and alert lists are searched as soon as this model is built, separately
            // from whichever list is active.
            EventListModel.SearchCommand.Execute();

			AlertListModel = Container.Resolve<AlertListModel>();
            AlertListModel.SearchCommand.Execute();

            
            
			//Lists
            InitListModels();

            //user
            LoggedInUser = DataProvider.GetLoggedInUser();
                    
		}

        /// <summary>
        /// When the tag selection changes, every list's query is rewritten to match it and the main
        /// search runs again. A null `SelectedItems` counts as no tags.
        /// </summary>
        void TagListModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SelectedItems")
            {
                var selectedTags = TagListModel.SelectedItems != null ? TagListModel.SelectedItems.Cast<TagModel>() : new List<TagModel>();
                HasSelectedTags = selectedTags.Count() > 0;

                ListModels.Each(a =>
                {
                    a.SearchString = GetSearchStringWithTagsSection(a.SearchString, selectedTags); 
                });

                SearchCommand.Execute();
            }
        }

        /// <summary>
        /// Example: the search string "Vms: tag=a or status=up" with tags x and y splits into "Vms"
        /// and " tag=a or status=up". The tags become "tag=x or tag=y ", and the regex strips
        /// "tag=a or ". The result is "Vms: tag=x or tag=y status=up". With no tags the same input
        /// gives "Vms: status=up".
        /// </summary>
        string GetSearchStringWithTagsSection(string searchString, IEnumerable<TagModel> tags)
        {
            var regex = new Regex(@"tag\s*=\s*(?:[\w-]+)(?:\sor\s)?",
                            RegexOptions.IgnoreCase
            );

            // The text before the first colon is the object-type prefix and is kept unchanged.
            // Only the part after it is rewritten.
            var split = searchString.Split(':');
            var objType = split[0];
            var searchWithoutTagObjType = split[1];
            
            // Each tag adds "tag=name ", and every tag except the last also gets "or ", so the
            // terms are chained with or.
            var tagsStr = tags.Aggregate(string.Empty, (a,b) => a += "tag=" + b.Name.Value + " " + (b != tags.Last() ? "or " : string.Empty));

            // Removes every existing `tag=value` term, together with a following " or ", so old
            // tags are replaced rather than added to.
            var result = regex.Replace(searchWithoutTagObjType, string.Empty);

            return string.Format("{0}: {1}{2}", objType, tagsStr, result.Trim());
        }

		void BookmarkListModel_Navigated(object sender, BookmarkEventArgs e)
        {
            SearchString = e.Bookmark.bookmark_value;
            SearchCommand.Execute();
        }

		void SearchStringChanged()
		{
			BookmarkListModel.SearchString = SearchString;
		}

        void About()
		{
			var model = Container.Resolve<AboutModel>();
            Window = model;
			model.Title = "About CALVEREN Manager";
            WindowDecorator.SetIsOpen(model, true);
			WindowDecorator.SetCommands(model, new UICommand[]
            {
                model.CopyToClipboardCommand,
                new UICommand(Cancel) { Title = "Close", IsDefault = true, IsCancel = true }
            });
		}          

        void SignOut()
		{
            // The user comes from the session container under "VdcUser", not from `LoggedInUser`.
            // If that entry is null, nothing happens and `SingedOut` is not raised.
            VdcUser user = (VdcUser)VdcUtils.SessionContainer.Instance.GetData("VdcUser");
            if (user != null)
            {
                LogoutUserParameters p = new LogoutUserParameters(user.UserId);
                p.ForceSynconized = true;
                Frontend.Logoff(p);                
                LoggedInUser = null;

                // Raised only after the logoff call and after `LoggedInUser` is cleared, so
                // handlers see the signed-out state.
                this.singedOutHandler(this, EventArgs.Empty);
            }
		}

		void Configure()
		{
			var model = Container.Resolve<EntityModel>();
            Window = model;
			model.Title = "Configure";			
            model.Entity = new Model[] 
            {
                Container.Resolve<RoleListModel>() 
            };

            WindowDecorator.SetIsOpen(model, true);
			WindowDecorator.SetCommands(model, new[] 
                {
                    new UICommand(Cancel) { Title = "Close", IsDefault = true, IsCancel = true }
                });
		}

		void Cancel()
		{
			if (Window != null)
			{
				WindowDecorator.SetIsOpen(Window, false);
				Window = null;
			}
		}

		/// <summary>
		/// `executingSearch` is set for the whole method so that `ActiveListModelChanged` does not
		/// copy text back or start a second search. It is reset on both the no-match return and the
		/// normal exit.
		/// </summary>
		protected virtual void Search()
		{
            executingSearch = true;

            // An empty query falls back to the active list's `DefaultSearchString`, which also
            // updates the bookmark list through the setter.
            if (string.IsNullOrEmpty(SearchString) && ActiveListModel != null)
				SearchString = ActiveListModel.DefaultSearchString;

			// The order of `ListModels` decides precedence: the first model that accepts the
			// string wins. If none accepts it, the search does nothing.
			var matchedModel = ListModels.FirstOrDefault(a => a.IsSearchStringMatch(SearchString));
			if (matchedModel == null)
			{
				executingSearch = false;
				return;
			}

			matchedModel.SearchString = SearchString;
			// Switching lists clears the old one in `ActiveListModelChanging`. The search below is
			// then the only one started, because `ActiveListModelChanged` is suppressed by the
			// flag.
			if (matchedModel != ActiveListModel)			
				ActiveListModel = matchedModel;			

			ActiveListModel.SearchCommand.Execute();

			executingSearch = false;
		}
        

		/// <summary>
		/// Builds the searchable lists in tab order, makes the VM list active, and subscribes to
		/// each list's property changes.
		/// </summary>
		void InitListModels()
		{
			ListModels = new ObservableCollection<SearchableListModel>
            {
                Container.Resolve<DataCenterListModel>(),
                Container.Resolve<ClusterListModel>(),
                Container.Resolve<HostListModel>(),
                Container.Resolve<StorageListModel>(),
                Container.Resolve<VmListModel>(),
                Container.Resolve<TemplateListModel>(),
                Container.Resolve<UserListModel>(),
                Container.Resolve<MonitorModel>(),                
                Container.Resolve<EventListModel>()
            };

            if (DataProvider.IsLicenseHasDesktops())
            {
                // Index 5 falls just after `VmListModel` and before `TemplateListModel`. Because
                // the insertion happens before the active list is chosen, the VM lookup below is
                // not affected.
                ListModels.Insert(5, Container.Resolve<PoolListModel>());
            }
            
            // `executingSearch` is false here, so this assignment copies the VM list's query into
            // `SearchString` and runs its search. It happens before the handlers below are
            // attached.
            ActiveListModel = ListModels.FirstOrDefault(a => a is VmListModel);

            foreach (var model in ListModels)
            {
                model.PropertyChanged += SearchableListModel_PropertyChanged;              
            }            
			
		}

		/// <summary>
		/// Only the active list's search text is mirrored into `SearchString`. Query changes on
		/// inactive lists, such as those made by the tag handler, are ignored here.
		/// </summary>
		void SearchableListModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
            if (e.PropertyName == "SearchString" && sender == ActiveListModel)
                SearchString = ActiveListModel.SearchString;
		}

		/// <summary>
		/// Empties the outgoing list's items, selection and detail model. For a searchable list it
		/// also calls `EnsureAsyncSearchStopped`, so the inactive list keeps no data when it is
		/// switched away.
		/// </summary>
		void ActiveListModelChanging(ListModel newValue, ListModel oldValue)
        {
            if (oldValue != null)
            {
                oldValue.Items = null;
                oldValue.SelectedItem = null;
                oldValue.SelectedItems = null;
                oldValue.ActiveDetailModel = null;

                if (oldValue is SearchableListModel)
                {
                    ((SearchableListModel)oldValue).EnsureAsyncSearchStopped();
                }
            }
		}

		bool executingSearch;
		/// <summary>
		/// Used when something other than `Search` changes the active list. It takes the new list's
		/// own query as the shared text and runs that list's search.
		/// </summary>
		void ActiveListModelChanged()
		{
            if (!executingSearch && ActiveListModel !=null )
            {
                SearchString = ActiveListModel.SearchString;
                                
                ActiveListModel.SearchCommand.Execute(null);
            }
			
		}
	}
}
