/*
 * Query parameters that select custom actions by tab type alone, set once at construction.
 */
using System.Runtime.Serialization;
using VdcDAL;

namespace VdcCommon.VdcQueries
{
    [DataContract]
    public class GetCustomActionsByTabParameters : VdcQueryParametersBase
    {
        public GetCustomActionsByTabParameters(TabType tabType)
        {
            _tabType = tabType;
        }

        [DataMember] private readonly TabType _tabType;

        public TabType TabType
        {
            get { return _tabType; }
        }

        /// <summary>
        /// Ignores queryType and always answers UNDEFINED, as the name-and-tab variant does.
        /// </summary>
        public override RegisterableQueryReturnDataType GetReturnedDataTypeByVdcQueryType(VdcQueryType queryType)
        {
            return RegisterableQueryReturnDataType.UNDEFINED;
        }
    }
}
