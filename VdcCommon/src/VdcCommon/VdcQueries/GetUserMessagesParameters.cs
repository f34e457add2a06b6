using System.Runtime.Serialization;
using System;

namespace VdcCommon.VdcQueries
{
    /// <summary>
    /// The constructor argument is named vmId but is stored as the generic Id.
    /// </summary>
    [DataContract]
    public class GetUserMessagesParameters : GetMessagesByIdParametersBase
    {
        public GetUserMessagesParameters(Guid vmId) : base(vmId)
        {
        }
    }
}
