/*
 * Query parameters pairing a custom-action name with a tab type. Both are set once in the
 * constructor and kept in read-only fields that carry DataMember for serialization.
 */
using System;
using System.Runtime.Serialization;
using VdcDAL;

namespace VdcCommon.VdcQueries
{
    [DataContract]
    public class GetCustomActionsByNameAndTabParameters : VdcQueryParametersBase
    {
        public GetCustomActionsByNameAndTabParameters(String actionName, TabType tabType)
        {
            _actionName = actionName;
            // Neither value is checked, so a null name is stored as it is.
            _tabType = tabType;
        }

        [DataMember] private readonly String _actionName;
        [DataMember] private readonly TabType _tabType;

        public TabType TabType
        {
            get { return _tabType; }
        }

        public String ActionName
        {
            get { return _actionName; }
        }

        /// <summary>
        /// Returns UNDEFINED for every query type; the argument is not read.
        /// </summary>
        public override RegisterableQueryReturnDataType GetReturnedDataTypeByVdcQueryType(VdcQueryType queryType)
        {
            return RegisterableQueryReturnDataType.UNDEFINED;
        }
    }
}
