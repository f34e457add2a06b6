/*
 * Removes a storage domain, either normally through RemoveStorageDomain with optional formatting,
 * or through ForceRemoveStorageDomain when Force is set. The domain is fetched by id before the
 * action, so its state can be written as a CLIStorageDomain after a successful removal. Both
 * actions run against the given host id.
 */
using System;
using System.Collections.Generic;
using System.Management.Automation;
using static CalvaRix.Infrastructure.Providers;
using CalvaRix.Extentions.Validation.General;
using CalvaRix.Extentions.Linq;
using VdcUtils;
using VdcCommon.VdcAction;
using VdcDAL;

namespace CalvaRix
{
    [Cmdlet(VerbsCommon.Remove, "StorageDomain", DefaultParameterSetName = "details")]
    public class PSCmdlet_Remove_storage_domain : PSStorage
    {
        #region Parameters

        [ValidateNotNull]
        [Parameter(Position = 0, ParameterSetName = "details", Mandatory = true, ValueFromPipelineByPropertyName = true, HelpMessage = "Storage Id")]
        public Guid StorageDomainId { get; set; }

        [ValidateNotNull]
        [Parameter(Position = 1, ParameterSetName = "object", Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true, HelpMessage = "Storage domain")]
        public CLIStorageDomain StorageDomainObject { get; set; }

        [Parameter(Mandatory = true, ValueFromPipelineByPropertyName = true, HelpMessage = "Host Id")]
        public int HostId { get; set; }

        [Parameter(HelpMessage = "If specified, forces removal of storage domain from database ")]
        public SwitchParameter Force { get; set; }

        [Parameter(Mandatory = false, HelpMessage = "If specified, formats storage domain.")]
        public SwitchParameter FormatStorage { get; set; }

        #endregion

        protected override string getErrorType()
        {
            return "UnableToRemoveStorageDomain";
        }

        protected override void QProcessRecord()
        {
            switch (ParameterSetName)
            {
                case "details": break;
                case "object": StorageDomainId = new Guid(StorageDomainObject.StorageDomainId); break;
                default: ThrowErrorInvalidParameterSet(); return;
            }

            VdcReturnValueBase returnValue = null;
            // Fetched before the action runs; the object written on success is this pre-removal
            // snapshot.
            var storageDomain = GetStorageDomainById(StorageDomainId, true);

            // SwitchParameter converts implicitly to bool, so this is true only when -Force is
            // given. FormatStorage has no effect on the forced path, whose parameters carry no
            // format flag.
            if (Force)
            {
                returnValue = RunAction(VdcActionType.ForceRemoveStorageDomain, new StorageDomainParametersBase(StorageDomainId) { VdsId = HostId });
            }
            else
            {
                // DoFormat takes FormatStorage.IsPresent: -FormatStorage yields true, and leaving
                // it out yields false.
                returnValue = RunAction(VdcActionType.RemoveStorageDomain, new RemoveStorageDomainParameters(StorageDomainId) { VdsId = HostId, DoFormat = FormatStorage.IsPresent });
            }

            if (returnValue != null && returnValue.Succeeded)
            {
                WriteObject(new CLIStorageDomain(storageDomain));
            }
        }
    }
}
