using System.Management.Automation;

namespace CalvaRix
{
    public abstract class PSV2VCmdlet : PSCmdlet
    {
        /// <summary>
        /// This method checks if path variable is empty and if it is sets it to the default import domain of V2V
        /// </summary>
        /// <param name="path">A reference to the variable to validate</param>
        protected void FillImportPath(ref string path)
        {
            // Only an empty string is filled in; null is left as it is.
            if (path == string.Empty)
            {
                VdcCommon.VdcQueries.VdcQueryReturnValue QVRV = VdcFrontend.Frontend.RunQuery(VdcCommon.VdcQueries.VdcQueryType.GetConfigurationValue, 
                    new VdcCommon.VdcQueries.GetConfigurationValueParameters(VdcCommon.VdcQueries.ConfigurationValues.V2VImportDomainUrl));
                //check if succeed
                if (QVRV != null && !string.IsNullOrEmpty((string)QVRV.ReturnValue))
                {
                    path = (string)QVRV.ReturnValue;
                }                
            }
        }

        /// <summary>
        /// This method resolves what is the id and what is the name and adds them to a received variables
        /// </summary>
        /// <param name="id">Id received and is resolves to this value</param>
        /// <param name="name">Name received and is resolves to this value</param>
        /// <param name="isName">A boolean to indicate if we deal with a name or a id</param>
        /// <param name="idOrName">A string variable that act as the id or the name depentds on parameter set</param>
        protected void FillNameIdParams(string id, string name, out bool isName, out string idOrName)
        {
            isName = true;
            idOrName = string.Empty;
            // Other parameter sets leave isName true and idOrName empty.
            switch (ParameterSetName)
            {
                case "NameParamSet":
                {
                    idOrName = name;
                    break;
                }
                case "IdParamSet":
                {
                    idOrName = id;
                    isName = false;
                    break;
                }
            }
        }
    }
}
