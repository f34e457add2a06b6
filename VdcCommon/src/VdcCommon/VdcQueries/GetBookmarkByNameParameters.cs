using System;
using System.Runtime.Serialization;
using VdcDAL;

namespace VdcCommon.VdcQueries
{
    /// <summary>
    /// One bookmark by its name.
    /// </summary>
    [DataContract]
    public class GetBookmarkByNameParameters : VdcQueryParametersBase
    {
        [DataMember]
        private readonly string _bookmarkName;

        public GetBookmarkByNameParameters(string bookmarkName)
        {
            // The name is stored as given. Null or empty is not rejected here.
            _bookmarkName = bookmarkName;
        }

        public string BookmarkName
        {
            get { return _bookmarkName; }
        }

        public override RegisterableQueryReturnDataType GetReturnedDataTypeByVdcQueryType(VdcQueryType queryType)
        {
            // IQUERYABLE is returned whatever the query type.
            return RegisterableQueryReturnDataType.IQUERYABLE;
        }
    }
}
