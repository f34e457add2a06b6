/*
 * Passes a single Guid to GetMessagesByIdParametersBase and adds nothing more.
 */
using System.Runtime.Serialization;
using System;

namespace VdcCommon.VdcQueries
{
    [DataContract]
    public class GetVmsMessagesParameters : GetMessagesByIdParametersBase
    {
        public GetVmsMessagesParameters(Guid vmId) : base(vmId)
        {
        }
    }
}
