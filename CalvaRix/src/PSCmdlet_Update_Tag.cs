/*
 * Saves a CLITag by converting it to the backend tag type and running the UpdateTag action, then
 * writes the tag, read back by id, when the action succeeds.
 */
using System;
using System.Management.Automation;
using VdcCommon;
using VdcDAL;
using VdcCommon.VdcAction;
using VdcFrontend;
using System.ServiceModel;


namespace CalvaRix
{
    [Cmdlet(VerbsData.Update, "Tag", DefaultParameterSetName = "Object")]
    public class PSCmdlet_Update_Tag : PSTagCmdlet
    {
        private CLITag _tagObject;
        [Parameter(Position = 0, ParameterSetName = "Object", Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        [ValidateNotNullOrEmpty]
        public CLITag TagObject
        {
            set{_tagObject = value;}
            get{return _tagObject;}
        }

        protected override string getErrorType()
        {
            return "UnableToAddTag";
        }

        protected override void QProcessRecord()
        {
           // "Object" is the only declared set; any other set is rejected before the update is
           // sent.
           switch (ParameterSetName)
            {
                case "Object":
                    break;
                default:
                    ThrowErrorInvalidParameterSet();
                    break;
            }

            // ToVdcDalTags converts the piped CLITag into the backend tag type that
            // TagsOperationParameters wraps for UpdateTag.
            TagsOperationParameters parameters = new TagsOperationParameters(TagObject.ToVdcDalTags());
            VdcReturnValueBase returnValue = RunAction(VdcActionType.UpdateTag, parameters);
            // The output is read back by TagID, so it is what GetTagById returns after the update,
            // not the input object.
            if (returnValue != null && returnValue.Succeeded)
                WriteObject(GetTagById(TagObject.TagID));
        }
    }
}
