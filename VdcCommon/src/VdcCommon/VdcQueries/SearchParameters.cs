/*
 * Search query parameters: a pattern and a search type fixed at construction, plus a MaxCount that
 * can be changed later. Both constructors start MaxCount at -1.
 */
using System;
using System.Runtime.Serialization;
using VdcCommon.Interfaces;

namespace VdcCommon.VdcQueries
{
    [DataContract]
    public class SearchParameters : VdcQueryParametersBase
    {
        /// <summary>
        /// The parameterless form leaves the pattern null and the search type at its default value;
        /// it sets only MaxCount.
        /// </summary>
        public SearchParameters() 
        {
            _maxCount = -1;
        }

        public SearchParameters(String searchPattern, SearchType searchType)
        {
            _maxCount = -1;
            _searchType = searchType;
            _searchPattern = searchPattern;
        }

        [DataMember]
        private readonly String _searchPattern;
        [DataMember]
        private readonly SearchType _searchType;
        /// <summary>
        /// This field is not readonly, unlike the other two, because MaxCount has a setter.
        /// </summary>
        [DataMember]
        private int _maxCount;

        public String SearchPattern
        {
            get { return _searchPattern; }
        }

        public SearchType SearchTypeValue
        {
            get { return _searchType; }
        }

        public int MaxCount
        {
            get { return _maxCount; }
            set { _maxCount = value; }
        }
    }
}
