using System;
using System.Runtime.Serialization;
using VdcDAL;

namespace VdcCommon.VdcQueries
{
    /// <summary>
    /// Asks whether a field of an object may be changed while the object is in the given status.
    /// </summary>
    [DataContract]
    public class CanUpdateFieldGenericParameters : VdcQueryParametersBase
    {
        [DataMember]
        private readonly object _fieldContainer;

        [DataMember]
        private readonly string _fieldName;

        /// <summary>
        /// The container is typed as object and the status as Enum. The serializer must therefore
        /// know each runtime type sent here, or the message cannot be written or read.
        /// </summary>
        [DataMember]
        private readonly Enum _status;

        public CanUpdateFieldGenericParameters(object fieldContainer, string fieldName, Enum status)
        {
            _fieldContainer = fieldContainer;
            _fieldName = fieldName;
            _status = status;
        }

        public object FieldContainer
        {
            get { return _fieldContainer; }
        }

        public string FieldName
        {
            get { return _fieldName; }
        }

        public Enum Status
        {
            get { return _status; }
        }

        public override RegisterableQueryReturnDataType GetReturnedDataTypeByVdcQueryType(VdcQueryType queryType)
        {
            // UNDEFINED is returned for every query type, and the argument is not used.
            return RegisterableQueryReturnDataType.UNDEFINED;
        }
    }
}
