using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace VdcCommon.VdcQueries
{
    /// <summary>
    /// Parameters to get all storage domains that have images in a specific VM Template
    /// </summary>
    [DataContract]
    public class GetStorageDomainsByVmTemplateIdQueryParameters : GetVmTemplatesDisksParameters
    {
        /// <summary>
        /// Initializes a new instance of the GetStorageDomainsByVmTemplateIdQueryParameters class.
        /// </summary>
        /// <param name="vmTemplateId">Vm template identification</param>
        public GetStorageDomainsByVmTemplateIdQueryParameters(Guid vmTemplateId) : base(vmTemplateId) { }
    }
}
