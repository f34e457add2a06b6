using System;
using System.Runtime.Serialization;
using VdcDAL;

namespace VdcCommon.VdcQueries
{
    /// <summary>
    /// One bookmark by its id.
    /// </summary>
    [DataContract]
    public class GetBookmarkByIdParameters : VdcQueryParametersBase
    {
        [DataMember]
        private readonly int _bookmarkId;

        public GetBookmarkByIdParameters(int bookmarkId)
        {
            _bookmarkId = bookmarkId;
        }

        public int BookmarkId
        {
            get { return _bookmarkId; }
        }

        public override RegisterableQueryReturnDataType GetReturnedDataTypeByVdcQueryType(VdcQueryType queryType)
        {
            // IQUERYABLE is returned for every query type, and the argument is ignored.
            return RegisterableQueryReturnDataType.IQUERYABLE;
        }
    }
}
