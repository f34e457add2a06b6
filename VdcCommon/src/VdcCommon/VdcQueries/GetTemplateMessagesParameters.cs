/*
 * Passes a single Guid to GetMessagesByIdParametersBase and adds nothing of its own.
 */
using System.Runtime.Serialization;
using System;

namespace VdcCommon.VdcQueries
{
    [DataContract]
    public class GetTemplateMessagesParameters : GetMessagesByIdParametersBase
    {
        public GetTemplateMessagesParameters(Guid vmId) : base(vmId)
        {
        }
    }
}
