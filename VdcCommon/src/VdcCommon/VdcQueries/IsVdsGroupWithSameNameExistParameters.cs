/*
 * Query parameters carrying the cluster name to test for duplicates, fixed at construction and
 * serialized through its private field.
 */
using System.Runtime.Serialization;

namespace VdcCommon.VdcQueries
{
    [DataContract]
    public class IsVdsGroupWithSameNameExistParameters : VdcQueryParametersBase
    {
        [DataMember]
        private readonly string _name;

        public IsVdsGroupWithSameNameExistParameters(string name)
        {
            _name = name;
        }

        public string Name { get { return _name; }
        }

        /// <summary>
        /// Returns UNDEFINED, not IQUERYABLE, for every query type.
        /// </summary>
        public override RegisterableQueryReturnDataType GetReturnedDataTypeByVdcQueryType(VdcQueryType queryType)
        {
            return RegisterableQueryReturnDataType.UNDEFINED;
        }
    }
}
