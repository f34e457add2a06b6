/*
 * Query parameters that wrap one AddVdsActionParameters object. The private readonly field, not
 * the property, carries [DataMember], so the field is what gets serialized.
 */
using System.Runtime.Serialization;
using VdcCommon.VdcAction;

namespace VdcCommon.VdcQueries
{
    [DataContract]
    public class AddPowerClientParameters : VdcQueryParametersBase
    {
        [DataMember]
        private readonly AddVdsActionParameters _AddVdsParams;

        public AddPowerClientParameters(AddVdsActionParameters AddVdsParams)
        {
            _AddVdsParams = AddVdsParams;
        }

        public AddVdsActionParameters AddVdsParams { get { return _AddVdsParams; } }
    }
}
