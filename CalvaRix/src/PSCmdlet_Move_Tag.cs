/*
 * Moves a tag under a new parent tag by running the MoveTag action with both tag ids, then writes
 * the moved tag, read back by id, when the action succeeds.
 */
using System;
using System.Management.Automation;
using VdcCommon;
using VdcDAL;
using VdcCommon.VdcAction;
using VdcFrontend;

namespace CalvaRix
{
    [Cmdlet(VerbsCommon.Move, "Tag", DefaultParameterSetName = "Object")]
    public class PSCmdlet_Move_Tag : PSTagCmdlet
    {
        private CLITag _tagObject;
        [Parameter(Position = 0, ParameterSetName = "Object", Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        [ValidateNotNullOrEmpty]
        public CLITag TagObject
        {
            set{_tagObject = value;}
            get{return _tagObject;}
        }

        private CLITag _parentTagObject;
        [Parameter(Position = 1, ParameterSetName = "Object", Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        [ValidateNotNullOrEmpty]
        public CLITag ParentTagObject
        {
            set{_parentTagObject = value;}
            get{return _parentTagObject;}
        }

        protected override string getErrorType()
        {
            return "UnableToMoveTag";
        }

        protected override void QProcessRecord()
        {
           // "Object" is the only declared set; this switch only rejects any other set before the
           // move is built.
           switch (ParameterSetName)
            {
                case "Object":
                    break;
                default:
                    ThrowErrorInvalidParameterSet();
                    break;
            }

            // The first argument is the tag being moved and the second its new parent; for
            // example, tag 5 with parent 2 places tag 5 under tag 2.
            MoveTagParameters tagParams = new MoveTagParameters(_tagObject.TagID, _parentTagObject.TagID);
            VdcReturnValueBase returnValue = RunAction(VdcActionType.MoveTag, tagParams);
            // The output is what GetTagById returns after the move, not the TagObject that was
            // passed in.
            if (returnValue != null && returnValue.Succeeded)
                WriteObject(GetTagById(TagObject.TagID));
        }
    }
}
