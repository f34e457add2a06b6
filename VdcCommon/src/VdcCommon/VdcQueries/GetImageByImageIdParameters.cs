using System;
using System.Runtime.Serialization;
using VdcDAL;

namespace VdcCommon.VdcQueries
{
    /// <summary>
    /// One disk image by its id.
    /// </summary>
    [DataContract]
    public class GetImageByImageIdParameters : VdcQueryParametersBase
    {
        [DataMember]
        private readonly Guid _imageId;

        public GetImageByImageIdParameters(Guid imageId)
        {
            _imageId = imageId;
        }

        public Guid ImageId
        {
            get { return _imageId; }
        }

        public override RegisterableQueryReturnDataType GetReturnedDataTypeByVdcQueryType(VdcQueryType queryType)
        {
            // IQUERYABLE is returned whatever the query type.
            return RegisterableQueryReturnDataType.IQUERYABLE;
        }
    }
}
