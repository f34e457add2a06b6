/*
 * Carries the data for a details display: a title, name/value detail pairs, a collection of
 * HistoryItem entries and a separate list with its own title. Each part is a plain get/set
 * property, and two boolean flags sit alongside the history and the list.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Web.UI;

namespace Brironor.UserControls
{
    public class DetailsData
    {
        string title;
        ICollection<HistoryItem> historyItems;
        NameValueCollection details;
        bool hasHistory;

        IEnumerable listData;
        string listTitle;
        bool hasList;

        public IEnumerable ListData
        {
            get { return listData; }
            set { listData = value; }
        }

        public string ListTitle
        {
            get { return listTitle; }
            set { listTitle = value; }
        }

        public bool HasList
        {
            get { return hasList; }
            set { hasList = value; }
        }

        public ICollection<HistoryItem> HistoryItems
        {
            get { return historyItems; }
            set { historyItems = value; }
        }

        public string Title
        {
            get { return title; }
            set { title = value; }
        }

        public bool HasHistory
        {
            get { return hasHistory; }
            set { hasHistory = value; }
        }

        public NameValueCollection Details
        {
            get { return details; }
            set { details = value; }
        }

        /// <summary>
        /// Starts with history on and list off. Every collection gets an empty instance, so callers
        /// can add items without null checks until a setter replaces one. The list starts as an
        /// empty StringCollection, but any IEnumerable can be assigned.
        /// </summary>
        public DetailsData()
        {
            hasHistory = true;
            hasList = false;
            historyItems = new Collection<HistoryItem>();
            details = new NameValueCollection();
            listData = new StringCollection();
        }
    }
}
