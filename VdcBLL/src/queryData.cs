using System;
using VdcDAL;

namespace VdcBLL
{
    /// <summary>
    /// Holds a stored query with its type, date and domain.
    /// </summary>
    class queryData
    {

        private string query;

        private string type;

        private DateTime date;

        private string domain;

        /// <summary>
        /// Gets or sets the domain.
        /// </summary>
        public string Domain
        {
            get { return domain; }
            set { domain = value; }
        }

        /// <summary>
        /// Gets or sets the query.
        /// </summary>
        public string Query
        {
            // Prefixes the text with an isolation-level statement so the query runs without
            // waiting on locks.
            get { return "SET TRANSACTION ISOLATION LEVEL READ UNCOMMITTED;" + query; }
            set { query = value; }
        }

        /// <summary>
        /// Gets or sets the query.
        /// </summary>
        public string QueryForAdBroker
        {
            // Shares one field with Query but returns the text without the prefix.
            get { return query; }
            set { query = value; }
        }

        /// <summary>
        /// return the querys type
        /// </summary>
        public string QType
        {
            get { return type; }
            set { type = value; }
        }

        /// <summary>
        /// Gets or sets the date.
        /// </summary>
        public DateTime Date
        {
            get { return date; }
            set { date = value; }
        }

    }
}
