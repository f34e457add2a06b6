using System;
using System.ComponentModel;
using System.Text.RegularExpressions;
using Unity;
using VdcFrontend;

namespace UI.Common
{
    /// <summary>
    /// SearchableListModel class.
    /// </summary>
    public abstract class SearchableListModel : ListModel
    {
        /// <summary>
        /// Gets the search command.
        /// </summary>
        /// <value>The search command.</value>
        public UICommand SearchCommand { get; private set; }
        /// <summary>
        /// Gets the search next page command.
        /// </summary>
        /// <value>The search next page command.</value>
        public UICommand SearchNextPageCommand { get; private set; }
        /// <summary>
        /// Gets the search previous page command.
        /// </summary>
        /// <value>The search previous page command.</value>
        public UICommand SearchPreviousPageCommand { get; private set; }
        /// <summary>
        /// Gets or sets a value indicating whether this instance is async.
        /// </summary>
        /// <value><c>true</c> if this instance is async; otherwise, <c>false</c>.</value>
        internal bool IsAsync { get; set; }
        /// <summary>
        /// Gets or sets the async search id.
        /// </summary>
        /// <value>The async search id.</value>
        protected Guid AsyncSearchId { get; set; }
        /// <summary>
        /// Gets or sets the default search string.
        /// </summary>
        /// <value>The default search string.</value>
        public string DefaultSearchString { get; set; }
        /// <summary>
        /// The value -1 means no override, and the getter then falls back to the server's search
        /// results limit.
        /// </summary>
        private int searchPageSize = -1;
        /// <summary>
        /// Gets or sets the search page size.
        /// </summary>
        /// <value>The search page size.</value>
        public int SearchPageSize
        {
            get
            {
                if (searchPageSize != -1)
                {
                    return searchPageSize;
                }

                // With no override, the limit is requested from DataProvider on every read.
                return DataProvider.GetSearchResultsLimit();
            }

            set
            {
                // Any value is accepted. Zero or a negative number other than -1 turns off the
                // full-page check in NextSearchPageAllowed.
                searchPageSize = value;
            }
        }

        string searchString;
        /// <summary>
        /// Gets or sets the search string.
        /// </summary>
        /// <value>The search string.</value>
        public string SearchString
        {
            get
            {
                return searchString;
            }

            set
            {
                if (searchString != value)
                {
                    searchString = value;
                    // SearchStringChanged runs before PropertyChanged, so overrides react before
                    // bound views do.
                    SearchStringChanged();
                    OnPropertyChanged(new PropertyChangedEventArgs("SearchString"));
                }
            }
        }

        /// <summary>
        /// This matches a trailing " page N" with a nonzero leading digit and case ignored. In
        /// "Vms: status=up page 3" it matches " page 3", while "page 0" does not match.
        /// </summary>
        const string PAGE_STRING_REGEX = @"[\s]+page[\s]+[1-9]+[0-9]*[\s]*$";
        const string PAGE_NUMBER_REGEX = @"[1-9]+[0-9]*$";

        /// <summary>
        /// Gets the search goto next page number.
        /// </summary>
        /// <value>The search goto next page number.</value>
        public int SearchPageNumber
        {
            get
            {
                // An empty or null search string, or one with no page suffix, is treated as page
                // 1.
                if (string.IsNullOrEmpty(SearchString))
                    return 1;
                else
                {
                    string pagePattern = PAGE_STRING_REGEX;
                    Match pageMatch = Regex.Match(SearchString, pagePattern, RegexOptions.IgnoreCase);
                    if (pageMatch.Success)
                    {
                        string pageMatchString = pageMatch.Value;
                        string pageNumberPattern = PAGE_NUMBER_REGEX;
                        pageMatch = Regex.Match(pageMatchString, pageNumberPattern);
                        int pageNumber = 0;
                        // A number too large for int fails TryParse and falls back to page 1.
                        if (pageMatch.Success && int.TryParse(pageMatch.Value, out pageNumber))
                            return pageNumber;
                    }
                    return 1;
                }
            }
        }

        /// <summary>
        /// Gets the next gearch page number.
        /// </summary>
        /// <value>The next gearch page number.</value>
        public int NextSearchPageNumber { get { return SearchPageNumber + 1; } }

        /// <summary>
        /// Gets the previous gearch page number.
        /// </summary>
        /// <value>The previous gearch page number.</value>
        public int PreviousSearchPageNumber { get { return SearchPageNumber != 1 ? SearchPageNumber - 1 : 1; } }

        /// <summary>
        /// Initializes a new instance of the <see cref="SearchableListModel" /> class.
        /// </summary>
        /// <param name="container">The container.</param>
        protected SearchableListModel(Unity.IUnityContainer container)
            : base(container)
        {
            // Configuration runs before the commands exist, so Configure must not use them.
            Configurator configurator = Container.Resolve<Configurator>();
            configurator.Configure(this);

            SearchCommand = new UICommand(Search);
            SearchNextPageCommand = new UICommand(SearchNextPage);
            SearchPreviousPageCommand = new UICommand(SearchPreviousPage);

            // Paging is hidden by default. A derived model must set IsAvailable for the paging
            // commands to ever become executable.
            SearchNextPageCommand.IsAvailable = false;
            SearchPreviousPageCommand.IsAvailable = false;
        }

        /// <summary>
        /// Determines whether [is search string match] [the specified search string].
        /// </summary>
        /// <param name="searchString">The search string.</param>
        /// <returns><c>true</c> if [is search string match] [the specified search string]; otherwise, <c>false</c>.</returns>
        public virtual bool IsSearchStringMatch(string searchString)
        {
            return true;
        }

        /// <summary>
        /// Searches the string changed.
        /// </summary>
        protected virtual void SearchStringChanged()
        {
        }

        /// <summary>
        /// Search operation.
        /// </summary>
        protected virtual void Search()
        {
            // Any outstanding async query is stopped and the selection cleared before a new search
            // starts, so results from an old query are not shown against the new one.
            EnsureAsyncSearchStopped();
            this.SelectedItem = null;
            this.SelectedItems = null;

            if (IsAsync)
            {
                AsyncSearch();
            }
            else
            {
                SyncSearch();
            }
        }

        /// <summary>
        /// Items changed handler.
        /// </summary>
        protected override void ItemsChanged()
        {
            base.ItemsChanged();
            // Paging state is recomputed whenever the result set is replaced, as well as when it
            // changes in place.
            UpdatePagingAvailability();
        }

        /// <summary>
        /// Items collection changed handler.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Collections.Specialized.NotifyCollectionChangedEventArgs" /> instance containing the event data.</param>
        protected override void ItemsCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            base.ItemsCollectionChanged(sender, e);
            UpdatePagingAvailability();
        }

        private void UpdatePagingAvailability()
        {
            SearchNextPageCommand.IsExecutionAllowed = SearchNextPageCommand.IsAvailable && NextSearchPageAllowed;
            SearchPreviousPageCommand.IsExecutionAllowed = SearchPreviousPageCommand.IsAvailable && PreviousSearchPageAllowed;
        }

        private void SetSearchStringPage(int newSearchPageNumber)
        {
            // An existing page suffix is rewritten, otherwise one is appended. For example, "Vms:
            // a page 2" becomes "Vms: a page 3", and "Vms: a" becomes "Vms: a page 2".
            if (Regex.IsMatch(SearchString, PAGE_STRING_REGEX, RegexOptions.IgnoreCase))
            {
                SearchString = Regex.Replace(SearchString, PAGE_STRING_REGEX, string.Format(" page {0}", newSearchPageNumber), RegexOptions.IgnoreCase);
            }
            else
            {
                SearchString = string.Format("{0} page {1}", SearchString, newSearchPageNumber);
            }
        }

        /// <summary>
        /// Gets next search page.
        /// </summary>
        protected virtual void SearchNextPage()
        {
            SetSearchStringPage(NextSearchPageNumber);
            // The search runs through the command, so whatever the command applies before
            // executing also applies to paging.
            SearchCommand.Execute();
        }

        /// <summary>
        /// Gets previous search page.
        /// </summary>
        protected virtual void SearchPreviousPage()
        {
            SetSearchStringPage(PreviousSearchPageNumber);
            SearchCommand.Execute();
        }

        /// <summary>
        /// Gets next serch page allowed.
        /// </summary>
        /// <value><c>true</c> if [next search page allowed]; otherwise, <c>false</c>.</value>
        protected bool NextSearchPageAllowed
        {
            get
            {
                // An empty or missing result set never offers a next page.
                if (!SearchNextPageCommand.IsAvailable || Items == null || !Items.GetEnumerator().MoveNext())
                    return false;
                bool result = true;
                int limit = SearchPageSize;
                if (limit > 0)
                {
                    var numerator = Items.GetEnumerator();
                    int count = 0;
                    // The items are counted by full enumeration, which costs time proportional to
                    // the page size on every check.
                    while (numerator.MoveNext())
                    {
                        count++;
                    }
                    // Only a full page suggests more results. With a limit of 100, 100 items allow
                    // a next page and 99 do not.
                    if (count < limit)
                        result = false;
                }
                return result;
            }
        }

        /// <summary>
        /// Gets previous search page allowed.
        /// </summary>
        /// <value><c>true</c> if [previous search page allowed]; otherwise, <c>false</c>.</value>
        protected bool PreviousSearchPageAllowed { get { return SearchPreviousPageCommand.IsAvailable && SearchPageNumber > 1; } }

        /// <summary>
        /// Synchronize search.
        /// </summary>
        protected virtual void SyncSearch()
        {
        }

        /// <summary>
        /// Asynchronize search.
        /// </summary>
        protected virtual void AsyncSearch()
        {
        }

        /// <summary>
        /// This method ensures that ongoing async search is stopped before proceeding.
        /// </summary>
        internal virtual void EnsureAsyncSearchStopped()
        {
            // Guid.Empty marks that no async query is registered.
            if (AsyncSearchId != Guid.Empty)
            {
                Frontend.UnregisterQuery(AsyncSearchId);
                // The id is reset so that repeated calls do nothing until a new query registers an
                // id.
                AsyncSearchId = Guid.Empty;
            }
        }
    }
}
