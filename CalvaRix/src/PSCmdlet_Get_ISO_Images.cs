/*
 * Lists the names of ISO images known for a data center, optionally narrowed to one host. A single
 * GetAllIsoImagesList query is built from DataCenterId, HostId and the BestEffort switch. Each
 * returned string is written to the pipeline as its own object.
 */
using System;
using System.Collections.Generic;
using System.Management.Automation;
using VdcFrontend;
using CalvaRix.Extentions.Validation.General;

namespace CalvaRix
{
    /// <summary>
    /// Returns a list of existing iso images for spesific dc and optionaly host
    /// </summary>
    [Cmdlet(VerbsCommon.Get, "ISOImages", DefaultParameterSetName="details")]
    public class PSCmdlet_Get_ISO_Images : PSStorage
    {

        [ValidateDataCenterId()]
        [Parameter(Mandatory = true, ValueFromPipelineByPropertyName = true, HelpMessage = "Data Center Id")]
        public Guid DataCenterId { get; set; }

        /// <summary>
        /// ValidateRange rejects negative host ids such as -1. Leaving HostId out sends a null
        /// VdsId.
        /// </summary>
        [ValidateHostId]
        [ValidateRange(0, Int32.MaxValue)]
        [Parameter(Mandatory = false, ValueFromPipelineByPropertyName = true, HelpMessage = "Host Id")]
        public int? HostId { get; set; }

        [Parameter(Mandatory = false, ValueFromPipelineByPropertyName = true, HelpMessage = "Best Effort")]
        public SwitchParameter BestEffort { get; set; }

        #region PSCmdlet Members
        protected override string getErrorType()
        {
            return "UnableToGetISOImages";
        }

        protected override void QProcessRecord()
        {
            // BestEffort converts from SwitchParameter to bool and is false when the switch is
            // absent.
            VdcCommon.VdcQueries.VdcQueryReturnValue res = Frontend.RunQuery(VdcCommon.VdcQueries.VdcQueryType.GetAllIsoImagesList, new VdcCommon.VdcQueries.GetAllIsoImagesListParameters(DataCenterId)
                                                                                {
                                                                                    BestEffort = BestEffort,
                                                                                    VdsId = HostId
                                                                                }
                                                                    );

            // A null or failed query writes nothing and raises no error. A successful return value
            // is cast directly to List<string>.
            if (res != null && res.Succeeded)
            {
                List<string> lst = (List<string>)res.ReturnValue;
                foreach (string str in lst)
                    WriteObject(str);
            }



        }
        #endregion
    }
}
