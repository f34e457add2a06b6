/*
 * Looks up a tag by its numeric id and writes it, or raises an invalid-argument error when no tag
 * has that id.
 */
using System.Management.Automation;
using VdcCommon.VdcQueries;
using VdcDAL;
using VdcFrontend;

namespace CalvaRix
{
    [Cmdlet(VerbsCommon.Get, "Tag", DefaultParameterSetName = "details")]
    public class PSCmdlet_Get_Tag : PSTagCmdlet
    {
        [ValidateNotNullOrEmpty]
        [Parameter(Position = 0, ParameterSetName = "details", Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public int Id { get; set; }

        protected override string getErrorType()
        {
            return "UnableToGetTag";
        }

        protected override void QProcessRecord()
        {
            switch (ParameterSetName)
            {
                case "details":
                    {
                        SelectTagById();
                        break;
                    }

                default:
                    {
                        ThrowErrorInvalidParameterSet();
                        break;
                    }
            }
        }

        private void SelectTagById()
        {
            // GetTagById returns null both when the query result is null and when it has no value,
            // so both cases end in the error below.
            CLITag clitag = GetTagById(Id);
            if (clitag != null)
            {
                WriteObject(clitag);
            }else
            {
                ThrowErrorInvalidArgument(string.Format("There is no tag with id {0}.", Id), null);
            }
        }
    }
}
