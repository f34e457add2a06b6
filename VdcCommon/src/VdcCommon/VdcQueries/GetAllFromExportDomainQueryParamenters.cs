using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace VdcCommon.VdcQueries
{
    /// <summary>
    /// Parameters for GetAllFromExportDomainQuery
    /// </summary>
    [DataContract]
    public class GetAllFromExportDomainQueryParamenters : VdcQueryParametersBase
    {
        /// <summary>
        /// Gets the ID of the storage pool
        /// </summary>
        [DataMember]
        public Guid StoragePoolId { get; private set; }

        /// <summary>
        /// Gets or sets a value indicating the ID of the storage
        /// </summary>
        [DataMember]
        public Guid StorageDomainId { get; set; }

        /// <summary>
        /// Gets or sets the list of the IDs of VMs/templates which should be returned
        /// </summary>
        [DataMember]
        public List<Guid> Ids { get; set; }


        /// <summary>
        /// Gets or sets a value indicating whether this query should return all templates/VMs
        /// </summary>
        [DataMember]
        public bool GetAll { get; set; } 

        /// <summary>
        /// Initializes a new instance of the GetAllFromExportDomainQueryParamenters class for the given storage pool and export domain
        /// </summary>
        public GetAllFromExportDomainQueryParamenters(Guid storagePoolId, Guid storageDomainId)
        {
            // Starts out limited to the listed Ids; a caller must set GetAll to true to ask for
            // every VM or template on the export domain.
            GetAll = false;
            // The pool id can only be set here, while the domain id and Ids can also be changed
            // after construction.
            StoragePoolId = storagePoolId;
            StorageDomainId = storageDomainId;
        }

    }
}
