/*
 * Searches data centers through the inherited search support. The search text gets a "datacenter:
 * " prefix when the user left it out, and the search runs as a StoragePool search. Each result
 * passed to WriteConcreteObject is written as a CLIDataCenter.
 */
using System;
using System.Linq;
using System.Management.Automation;
using VdcDAL;
using VdcCommon.Interfaces;

namespace CalvaRix
{
    /// <summary>
    /// Search utility for Data Centers
    /// </summary>
    [Cmdlet(VerbsCommon.Select, "DataCenter", DefaultParameterSetName="details")]
    public class PSCmdlet_Select_Data_Center : PSCmdletWithSearch
    {
        #region PSCmdlet Members
        protected override string getErrorType()
        {
            return "UnableToSelectDataCenter";
        }

        protected override void QProcessRecord()
        {
            switch (ParameterSetName)
            {
                case "details":
                    SearchStorageDataCenter();
                    break;
                default:
                    return;
            }
        }
        #endregion

        #region Private Methods
        private void SearchStorageDataCenter()
        {
            // Splitting on ':' and space isolates the first word. For example, "name = dc1" yields
            // "name", so the text becomes "datacenter: name = dc1", while "DataCenter: name=dc1"
            // yields "datacenter" and is left unchanged.
            string[] split = SearchText.Trim().Split(':', ' ');
            string firstToken = split[0].ToLower();

            if (firstToken != "datacenter")
                SearchText = "datacenter: " + SearchText;

            Search(SearchType.StoragePool);
        }

        protected override void WriteConcreteObject(SearchType searchType, IVdcQueryable res)
        {
 	        WriteObject(new CLIDataCenter((storage_pool)res));
        }
        #endregion
    }
}
