/*
 * Attaches a tag to one VM, user, user group or host, or moves a child tag under a parent tag, as
 * a PowerShell cmdlet built on the shared tag cmdlet base. The parameter set picks the path. In
 * "Object", the first id among VmId, UserId, UserGroupId and HostId that differs from its unset
 * value picks one attach helper. That helper wraps the single id in a list with the tag id and
 * runs the matching backend action through RunAction. In "new child", a MoveTag action puts
 * ChildTag under ParentTagObject. On success the "Object" path writes the input tag, while the
 * "new child" path writes the moved tag as read back by id.
 */
using System;
using System.Collections.Generic;
using System.Management.Automation;
using VdcCommon;
using VdcDAL;
using VdcCommon.VdcAction;
using VdcFrontend;

namespace CalvaRix
{
    [Cmdlet("Attach", "Tag", DefaultParameterSetName = "Object")]
    public class PSCmdlet_Attach_Tag : PSTagCmdlet
    {
        /// <summary>
        /// Filled from TagObject only in the "Object" parameter set, so it stays null otherwise; it
        /// has no Parameter attribute, so it is read-only and cannot be bound.
        /// </summary>
        private String _name;
        public String name
        {
            get { return _name; }
        }

        private String _description;
        public String description
        {
            get { return _description; }
        }

        /// <summary>
        /// Guid.Empty and -1 are the "not given" values that QProcessRecord tests, so a host id of
        /// -1 or an all-zero Guid counts as absent.
        /// </summary>
        private Guid _vmId = Guid.Empty;
        private Guid _userId = Guid.Empty;
        private Guid _UserGroup = Guid.Empty;
        private Int32 _hostId = -1;

        private CLITag _tagObjectObject;
        [Parameter(Position = 0, ParameterSetName = "Object", Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        [ValidateNotNullOrEmpty]
        public CLITag TagObject
        {
            set { _tagObjectObject = value; }
            get { return _tagObjectObject; }
        }

        private CLITag _parentTag;
        [Parameter(Position = 0, ParameterSetName = "new child", Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        [ValidateNotNullOrEmpty]
        public CLITag ParentTagObject
        {
            set { _parentTag = value; }
            get { return _parentTag; }
        }

        private CLITag _childTag;
        [Parameter(Position = 1, ParameterSetName = "new child", Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        [ValidateNotNullOrEmpty]
        public CLITag ChildTag
        {
            set { _childTag = value; }
            get { return _childTag; }
        }

        [Parameter(ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        [ValidateNotNullOrEmpty]
        public Guid VmId { get { return _vmId; } set { _vmId = value; } }

        [Parameter(ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public Guid UserId { get { return _userId; } set { _userId = value; } }

        [Parameter(ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public Guid UserGroupId { get { return _UserGroup; } set { _UserGroup = value; } }

        [Parameter(ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public Int32 HostId { get { return _hostId; } set { _hostId = value; } }

        protected override string getErrorType()
        {
            return "UnableToAttachTag";
        }


        /// <summary>
        /// Only one entity is tagged per call, because the checks run in the order VmId, UserId,
        /// UserGroupId, HostId; if both VmId and HostId are given, only the VM is tagged.
        /// </summary>
        protected override void QProcessRecord()
        {
            VdcReturnValueBase actionReturnValue = null;

            switch (ParameterSetName)
            {
                case "Object":
                    _description = TagObject.Description;
                    _name = TagObject.Name;
                    if(!VmId.Equals(Guid.Empty))
                        actionReturnValue = attachVm();
                    else if (!UserId.Equals(Guid.Empty))
                        actionReturnValue = attachUser();
                    else if (!UserGroupId.Equals(Guid.Empty))
                            actionReturnValue = attachGroup();
                    else if (!HostId.Equals(-1))
                        actionReturnValue = attachHost();
                    else
                        ThrowErrorInvalidInput("Entity to attach to not provided.", null);

                        // actionReturnValue stays null when no entity was given, so nothing is
                        // written; on success the input TagObject itself is written, not a copy
                        // read back from the backend.
                        if (actionReturnValue != null && actionReturnValue.Succeeded)
                            WriteObject(TagObject);
                    break;
                case "new child":
                    // MoveTagParameters takes the tag being moved first and its new parent second,
                    // so ChildTag ends up as a child of ParentTagObject.
                    MoveTagParameters tagParams = new MoveTagParameters(ChildTag.TagID, ParentTagObject.TagID);
                    VdcReturnValueBase returnValue = RunAction(VdcActionType.MoveTag, tagParams);
                    // The output is the child tag as returned by GetTagById after the move, not
                    // the ChildTag object that was passed in.
                    if (returnValue != null && returnValue.Succeeded)
                        WriteObject(GetTagById(ChildTag.TagID));
                        
                    break;
                default:
                    ThrowErrorInvalidParameterSet();
                    break;
            }

                
        }

        /// <summary>
        /// Each attach helper sends a one-element list, so although the action parameters accept a
        /// list, this cmdlet tags exactly one entity per call.
        /// </summary>
        private VdcReturnValueBase attachVm()
        {
            List<Guid> vmList = new List<Guid>() {_vmId};
            AttachEntityToTagParameters vmParams = new AttachEntityToTagParameters(_tagObjectObject.TagID, vmList);
            return RunAction(VdcActionType.AttachVmsToTag, vmParams);
        }

        private VdcReturnValueBase attachUser()
        {
            List<Guid> userList = new List<Guid>() { _userId };
            AttachEntityToTagParameters userParams = new AttachEntityToTagParameters(_tagObjectObject.TagID, userList);
            return RunAction(VdcActionType.AttachUserToTag, userParams);
        }

        private VdcReturnValueBase attachGroup()
        {
            AttachEntityToTagParameters groupParams = new AttachEntityToTagParameters(_tagObjectObject.TagID, new List<Guid> { _UserGroup });
            return RunAction(VdcActionType.AttachUserGroupToTag, groupParams);
        }

        /// <summary>
        /// Host ids are ints, so hosts need AttachVdsToTagParameters with a List&lt;int&gt; instead
        /// of the Guid-list parameters that the other helpers use.
        /// </summary>
        private VdcReturnValueBase attachHost()
        {
            List<int> hostList = new List<int>() {_hostId};
            AttachVdsToTagParameters hostParams = new AttachVdsToTagParameters(_tagObjectObject.TagID, hostList);
            return RunAction(VdcActionType.AttachVdsToTag, hostParams);
        }

    }
}
