/*
 * Creates a tag by name, with an optional description and parent tag, and writes the stored tag
 * back to the pipeline. QProcessRecord first queries for the name and goes on only when no tag
 * with that name exists; otherwise it raises an invalid-argument error. After the add action it
 * queries by name again to read the saved tag.
 */
using System.Management.Automation;
using VdcCommon.VdcAction;
using VdcCommon.VdcQueries;
using VdcDAL;
using VdcFrontend;
using VdcCommon;
using CalvaRix;

namespace CalvaRix
{
    [Cmdlet(VerbsCommon.Add, "Tag", DefaultParameterSetName = "details")]
    public class PSCmdlet_Add_Tag : PSTagCmdlet
    {
        // Cmdlet parameters
        private string _Name;
        private string _Description;
        private CLITag _parentTagObject;
        private bool _Readonly;

        [Parameter(Position = 0, ParameterSetName = "details", Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        [ValidateNotNullOrEmpty]
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        [ValidateNotNullOrEmpty]
        [Parameter(ParameterSetName = "details", ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public string Description
        {
            get { return _Description; }
            set { _Description = value; }
        }

        [ValidateNotNullOrEmpty]
        [Parameter(ParameterSetName = "details", ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public CLITag ParentTagObject
        {
            get { return _parentTagObject; }
            set { _parentTagObject = value; }
        }

        protected override string getErrorType()
        {
            return "UnableToAddTag";
        }
        protected override void QProcessRecord()
        {
            VdcQueryReturnValue queryRetVal = Frontend.RunQuery(VdcQueryType.GetTagByTagName,
                                                          new GetTagByTagNameParameters(_Name));

            // Only a non-null query result whose ReturnValue is null counts as "name is free"; any
            // other outcome goes to the error branch.
            if (queryRetVal != null && queryRetVal.ReturnValue == null)
            {
                int parentId;

                if (_parentTagObject == null)
                {
                    // With no ParentTagObject the tag is created without a parent.
                    parentId = -1; // Default vaule for no parent id
                }
                else
                {
                    parentId = _parentTagObject.TagID;
                }
                // The new tags object takes its description, parent id and name from the
                // parameters; this action's result is not checked, so the re-query below decides
                // what is output.
                VdcReturnValueBase vdcRetVal = RunAction(VdcActionType.AddTag,
                                                   new TagsOperationParameters(new tags(_Description, parentId, null, -1, _Name)));
                // Reading the tag back by name gives the stored tag with its assigned id; if that
                // lookup returns nothing, no object is written.
                queryRetVal = Frontend.RunQuery(VdcQueryType.GetTagByTagName,
                                                   new GetTagByTagNameParameters(_Name));
                if (queryRetVal != null && queryRetVal.ReturnValue != null)
                    WriteObject(new CLITag((tags)queryRetVal.ReturnValue));

            }
            else
            {
                ThrowErrorInvalidArgument("Tag already exists", _Name);
            }
        }
    }
}
