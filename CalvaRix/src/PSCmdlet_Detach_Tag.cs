/*
 * Detaches a tag from one user, group, host or VM through the backend action for that kind of
 * entity. The tag is given either by TagId or by TagObject, and QProcessRecord fills in the other
 * from whichever was supplied. This lets the helpers use the _tagId field while the output can
 * still be the tag object. The first id among UserId, ClusterId, HostId and VmId that differs from
 * its unset value, checked in that order, picks the single helper that runs. The tag is written
 * back only when the action reports success.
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
    [Cmdlet("Detach", "Tag", DefaultParameterSetName = "details")]
    public class PSCmdlet_Detach_Tag : PSTagCmdlet
    {
        /// <summary>
        /// -1 marks an unset tag id; in the "details" set the bound value always replaces it.
        /// </summary>
        private Int32 _tagId=-1;
        [Parameter(ParameterSetName = "details", Position = 0, Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public Int32 TagId
        {
            set { _tagId = value; }
            get { return _tagId; }
        }

        private CLITag _tagObject;
        [Parameter(ParameterSetName = "object", Position = 0, Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        [ValidateNotNull]
        public CLITag TagObject
        {
            set { _tagObject = value; }
            get { return _tagObject; }
        }

        private Guid _userId = Guid.Empty;
        [Parameter(ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public Guid UserId
        {
            set { _userId = value; }
            get { return _userId; }
        }
        
        /// <summary>
        /// ClusterId is passed to the user-group detach action, so the value is used as a user
        /// group id, not a cluster id.
        /// </summary>
        private Guid _clusterId = Guid.Empty;
        [Parameter(ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public Guid ClusterId
        {
            set { _clusterId = value; }
            get { return _clusterId; }
        }

        /// <summary>
        /// -1 means no host was given, in the same way that Guid.Empty does for the Guid
        /// parameters.
        /// </summary>
        private Int32 _hostId = -1;
        [Parameter(ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public Int32 HostId
        {
            set { _hostId = value; }
            get { return _hostId; }
        }
        
        private Guid _vmId = Guid.Empty;
        [Parameter(ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public Guid VmId
        {
            set { _vmId = value; }
            get { return _vmId; }
        }

        protected override string getErrorType()
        {
            return "UnableToRemoveTag";
        }

        protected override void QProcessRecord()
        {
            VdcReturnValueBase actionResult = null;

            // Both parameter sets leave TagId and TagObject filled: "details" looks up the object
            // by its id, and "object" copies the id out of the object. The helpers read _tagId, so
            // this step must come first.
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
                    // Returning here keeps any detach from running with an unresolved tag.
                    return;
            }
            
            // Precedence example: with both UserId and VmId set, only the user detach runs.
            if (UserId != Guid.Empty)
                actionResult = detachTagFromUser();
            else if (ClusterId != Guid.Empty)
                actionResult = detachTagFromGroup();
            else if (HostId != -1)
                actionResult = detachTagFromHost();
            else if (VmId != Guid.Empty)
                actionResult = detachTagFromVm();
            else
                ThrowError("At lease one of UserId/ClusterId/HostId/VmId parameters has to be specified.", ErrorCategory.InvalidOperation);

            // actionResult stays null when no entity id was given, so nothing is written.
            if (actionResult != null && actionResult.Succeeded)
            {
                WriteObject(TagObject);
            }
        }

        private VdcReturnValueBase detachTagFromVm()
        {
            List<Guid> vmList = new List<Guid>() { _vmId };
            AttachEntityToTagParameters vmTagParams = new AttachEntityToTagParameters(_tagId, vmList);
            return RunAction(VdcActionType.DetachVmFromTag, vmTagParams);
        }

        private VdcReturnValueBase detachTagFromUser()
        {
            List<Guid> userList = new List<Guid>() { _userId };
            AttachEntityToTagParameters userTagParams = new AttachEntityToTagParameters(_tagId, userList);
            return RunAction(VdcActionType.DetachUserFromTag, userTagParams);
        }

        private VdcReturnValueBase detachTagFromGroup()
        {
            List<Guid> clusterList = new List<Guid>() { _clusterId };
            AttachEntityToTagParameters groupTagParams = new AttachEntityToTagParameters(_tagId, clusterList);
            return RunAction(VdcActionType.DetachUserGroupFromTag, groupTagParams);
        }

        /// <summary>
        /// Host ids are ints, so the Vds parameter type with a List&lt;Int32&gt; is used instead of
        /// the Guid-list type.
        /// </summary>
        private VdcReturnValueBase detachTagFromHost()
        {
            List<Int32> hostList = new List<Int32>() { _hostId };
            AttachVdsToTagParameters vds = new AttachVdsToTagParameters(_tagId, hostList);
            return RunAction(VdcActionType.DetachVdsFromTag, vds);
        }

    }
}
