/*
 * Deletes one tag, given by id or by object, through the RemoveTag action, and writes the removed
 * tag object when the action succeeds.
 */
using System;
using System.Collections.Generic;
using System.Management.Automation;
using VdcCommon;
using VdcDAL;
using VdcFrontend;
using VdcCommon.VdcAction;

namespace CalvaRix
{
    [Cmdlet(VerbsCommon.Remove, "Tag", DefaultParameterSetName = "details")]
    public class PSCmdlet_Remove_Tag : PSTagCmdlet
    {
        [Parameter(ParameterSetName = "details", Position = 0, Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public Int32 TagId { get; set; }

        [Parameter(ParameterSetName = "object", Position = 0, Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        [ValidateNotNull]
        public CLITag TagObject { get; set; }


        protected override string getErrorType()
        {
            return "UnableToRemoveTag";
        }

        protected override void QProcessRecord()
        {
            // Both sets leave TagId and TagObject filled: "details" looks up the object, and
            // "object" copies its id. RemoveTag needs TagObject both to build the action and to
            // produce the output.
            switch (ParameterSetName)
            {
                case "details":
                    TagObject = GetTagById(TagId);
                    break;
                case "object":
                    TagId = TagObject.TagID;
                    break;
                default:
                    ThrowErrorInvalidParameterSet();
                    // Returning here keeps RemoveTag from running with an unresolved tag.
                    return;
            }

            RemoveTag();
        }

        private void RemoveTag()
        {
            TagsActionParametersBase _tagParams = new TagsActionParametersBase(TagObject.TagID);
            VdcReturnValueBase actionResult = RunAction(VdcActionType.RemoveTag, _tagParams);

            // The output is the object obtained before the action ran, because the tag is not
            // looked up again after removal.
            if (actionResult != null && actionResult.Succeeded)
            {
                WriteObject(TagObject);
            }
        }
    }
}
