/*
 * Attaches a directory user or group, given as a CLIUser, either to one VM or to a VM pool, by
 * sending backend actions through RunAction. QProcessRecord copies the user's id, name and domain
 * into fields and checks the user with Validator. It then picks attachVm or attachPool by which of
 * VmId or PoolId differs from its default. attachPool reads the pool first and chooses one of four
 * actions: group or single user, and time-lease pool or another pool type. With PoolVm set, one
 * action picks a free VM from the pool, and that VM is written out instead of the user.
 */
using System;
using System.Management.Automation;
using CalvaRix.Extentions.Validation.General;
using VdcAction = VdcCommon.VdcAction;
using VdcDatabase = VdcDAL;
using VdcQuery = VdcCommon.VdcQueries;
using VdcUsers = VdcCommon.Users;

namespace CalvaRix
{
    [Cmdlet("Attach", NounList.User, DefaultParameterSetName = "Vm")]
    public class PSCmdlet_Attach_User : PSUserCmdlet
    {
        /// <summary>
        /// Guid.Empty here and -1 for _poolId mean "not given"; QProcessRecord tests these defaults
        /// to choose the VM route or the pool route.
        /// </summary>
        Guid _vmId = Guid.Empty;
        int _poolId = -1;
        Guid _userId;
        string _name;
        string _domain;
        CLIUser _userObject;
        /// <summary>
        /// Stays at the DateTime default (tick 0) unless StartTime or EndTime is bound; attachPool
        /// treats tick 0 as unset and uses the pool's defaults instead.
        /// </summary>
        DateTime _startTime;
        DateTime _endTime;
        bool _poolVm;

        [ValidateNotNullOrEmpty]
        [Parameter(Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public CLIUser UserObject
        {
            get { return _userObject; }
            set {_userObject = value;}
        }

        [Parameter(Position = 0, ParameterSetName = "Vm", Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public Guid VmId
        {
            get { return _vmId; }
            set { _vmId = value; }
        }

        [Parameter(Position = 0, ParameterSetName = "Pool", Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public int PoolId
        {
            get { return _poolId; }
            set { _poolId = value; }
        }

        [Parameter(ParameterSetName = "Pool", ValueFromPipelineByPropertyName = true)]
        [ValidateNotNullOrEmpty]
        public string StartTime
        {
           // The getter returns the parsed value formatted by ToString, not the text that was
           // passed in; DateTime.Parse follows the current culture and throws on text it cannot
           // read, so bad input fails at parameter binding.
           get { return _startTime.ToString(); }
           set { _startTime = DateTime.Parse(value); }
        }

        [Parameter(ParameterSetName = "Pool", ValueFromPipelineByPropertyName = true)]
        [ValidateNotNullOrEmpty]
        public string EndTime
        {
           get { return _endTime.ToString(); }
           set { _endTime = DateTime.Parse(value); }
        }

        [Parameter(ParameterSetName = "Pool", HelpMessage = "If specified, user will be attached to a free vm from the pool. Return value is the vm id")]
        public SwitchParameter PoolVm
        {
            get { return _poolVm; }
            set { _poolVm = value; }
        }

        protected override string getErrorType()
        {
            return "UnableToAddUser";
        }

        protected override void QProcessRecord()
        {
            VdcAction.VdcReturnValueBase returnVal = null;

            switch (ParameterSetName)
            {
                case "Vm":
                case "Pool":
                    {
                        // UserId is held as a string and parsed here, and new Guid throws if it is
                        // not a GUID; these three fields feed the actions built in attachVm and
                        // attachPool.
                        _userId = new Guid(UserObject.UserId);
                        _name = UserObject.Name;
                        _domain = UserObject.Domain;

                        if(Validator.ValidateUser(_userId))
                        {
                            // VmId is mandatory only in the Vm set, so in the Pool set it stays
                            // Guid.Empty and control moves to the PoolId test; if neither value
                            // changed from its default, no action runs and nothing is written.
                            if (VmId != Guid.Empty)
                            {
                                returnVal = attachVm();
                            }
                            else if (PoolId != -1)
                            {
                                if (_poolVm)
                                {
                                    // Unlike the other actions, this one builds its user directly
                                    // from UserObject, using UserName rather than the Name copied
                                    // into _name.
                                    VdcAction.VdcReturnValueBase vrb = RunAction(VdcAction.VdcActionType.AttachUserToVmFromPool, new VdcAction.VmPoolUserParameters(PoolId, new VdcUsers.VdcUser(new Guid(UserObject.UserId), UserObject.UserName, UserObject.Domain), false));
                                    if (vrb != null && vrb.Succeeded && vrb.ActionReturnValue != null)
                                    {
                                        // ActionReturnValue holds the id of the VM chosen from the
                                        // pool; it is cast to Guid and looked up so that the VM,
                                        // not the user, goes down the pipeline.
                                        WriteObject(CLIVmCmdlet.GetCliVmById((Guid)vrb.ActionReturnValue, true));
                                    }
                                    // Returning here skips the WriteObject(UserObject) below, so a
                                    // failed pick writes nothing at all.
                                    return;

                                }
                                else
                                {
                                    returnVal = attachPool();
                                }
                            }
                        }                        
                        // returnVal stays null when validation fails, when neither target was
                        // given, or when attachPool reports a missing pool, so the user is written
                        // only after an action succeeded.
                        if (returnVal != null && returnVal.Succeeded)
                        {
                            WriteObject(UserObject);
                        }
                    } break;
                default:
                    {
                        ThrowErrorInvalidParameterSet();
                        return;
                    }
            }
        }

        VdcAction.VdcReturnValueBase attachVm()
        {
            VdcAction.VdcReturnValueBase returnVal = null;
            // IsVmLegal only returns true; a Desktop VM is reported through ThrowError inside it.
            if (IsVmLegal())
            {
                // attaching user to a vm
                if (UserObject != null && UserObject.IsGroup()) // adgroup (query already executed for existence)
                {
                    // On the VM route the group is built from id and name only, while attachPool
                    // also passes the domain.
                    VdcDatabase.ad_groups adGroup = new VdcDatabase.ad_groups(_userId, _name);
                    returnVal = RunAction(VdcAction.VdcActionType.AttachVmToAdGroup, new VdcAction.VmToAdGroupParameters(VmId, adGroup));
                }
                else
                {
                    returnVal = RunAction(VdcAction.VdcActionType.AttachVmToUser, new VdcAction.VmToUserParameters( new VdcUsers.VdcUser(_userId, _name, _domain), VmId));
                }
            }
            return returnVal;
        }

        bool IsVmLegal()
        {
            var vm = CLIVmCmdlet.GetVmById(VmId,true);

            // Only the Desktop type is rejected; any other VM type reaches return true.
            if (vm.vm_type == VdcDatabase.VmType.Desktop)
            {
                ThrowError(string.Format("\"Attach-User\" supported only for Vm(s) of type \"{0}\".", VdcDatabase.VmType.Server), ErrorCategory.InvalidOperation);
            }
            return true;
        }
        VdcAction.VdcReturnValueBase attachPool()
        {
            // The pool is read first because its type decides between the time-lease and plain
            // attach actions, and it supplies the default lease times.
            VdcQuery.VdcQueryReturnValue getPoolQVRV = VdcFrontend.Frontend.RunQuery(VdcQuery.VdcQueryType.GetVmPoolById, new VdcQuery.GetVmPoolByIdParameters(PoolId));
            VdcDatabase.vm_pools vmPool = null;
            if (getPoolQVRV != null)
            {                
                vmPool = (VdcDatabase.vm_pools)getPoolQVRV.ReturnValue;               
            }
            // Covers both a null query result and a query that returned no pool; the error reports
            // the id, and null tells QProcessRecord to write nothing.
            if (vmPool == null)
            {
                ThrowErrorInvalidInput("No pool with such ID", PoolId);
                return null;
            }
            if (UserObject != null && UserObject.IsGroup())
            {
                VdcDatabase.ad_groups adGroup = new VdcDatabase.ad_groups(_userId, _name,_domain);

                if (vmPool.vm_pool_type == VdcDatabase.VmPoolType.TimeLease)
                {
                    DateTime endTime;
                    // new DateTime(0) equals the field default, meaning EndTime was not given; a
                    // value that parses to exactly that instant is treated the same way.
                    if (_endTime == new DateTime(0))
                    {
                        // DateTime.Today has no time part, so with DefaultTimeInDays 3 and
                        // DefaultEndTime 18:00 the lease ends three days from today at 18:00.
                        endTime = DateTime.Today + new TimeSpan(vmPool.DefaultTimeInDays, 0, 0, 0) + vmPool.DefaultEndTime;
                    }
                    else
                    {
                        endTime = _endTime;
                    }
                    DateTime startTime;
                    if (_startTime == new DateTime(0))
                    {
                        // Defaults to today at the pool's DefaultStartTime, for example 08:00
                        // today, even if that time has already passed.
                        startTime = DateTime.Today + vmPool.DefaultStartTime;
                    }
                    else
                    {
                        startTime = _startTime;
                    }

                    // The lease map carries the group's id in the user-id slot; its fourth
                    // argument is 1 here and 0 in the single-user branch.
                    VdcDatabase.time_lease_vm_pool_map timeLease = new VdcDatabase.time_lease_vm_pool_map(endTime, _userId, startTime, 1, PoolId);
                    return RunAction(VdcAction.VdcActionType.AttachAdGroupTimeLeasedPool, new VdcAction.AttachAdGroupTimeLeasedPoolCommandParameters
                                                                   (adGroup, timeLease));
                }
                else
                {
                    return RunAction(VdcAction.VdcActionType.AttachVmPoolToAdGroup, new VdcAction.VmPoolToAdGroupParameters(PoolId, adGroup, false));
                }
            }
            else
            {
                // The start and end defaults follow the same rules as the group branch; only the
                // map's fourth argument and the action differ.
                if (vmPool.vm_pool_type == VdcDatabase.VmPoolType.TimeLease)
                {
                    DateTime endTime;
                    if (_endTime == new DateTime(0))
                    {
                        endTime = DateTime.Today + new TimeSpan(vmPool.DefaultTimeInDays, 0, 0, 0) + vmPool.DefaultEndTime;
                    }
                    else
                    {
                        endTime = _endTime;
                    }
                    DateTime startTime;
                    if (_startTime == new DateTime(0))
                    {
                        startTime = DateTime.Today + vmPool.DefaultStartTime;
                    }
                    else
                    {
                        startTime = _startTime;
                    }

                    VdcDatabase.time_lease_vm_pool_map timeLease = new VdcDatabase.time_lease_vm_pool_map(endTime, _userId, startTime, 0, PoolId);
                    // The pool id is read back from the lease map, where it was set from PoolId.
                    return RunAction(VdcAction.VdcActionType.AttachUserToTimeLeasedPool, new VdcAction.AttachUserToTimeLeasedPoolParameters(
                        timeLease.vm_pool_id, new VdcUsers.VdcUser(_userId, _name, _domain), timeLease ));
                }
                else
                {
                    return RunAction(VdcAction.VdcActionType.AttachVmPoolToUser, new VdcAction.VmPoolUserParameters(PoolId, new VdcUsers.VdcUser(_userId, _name, _domain), false));
                }
            }
        }
    }
}
