/*
 * Outputs users: either one user looked up by id, given directly or taken from a piped CLIUser's
 * database record, or every user found for a VM pool. QProcessRecord turns the Object set into a
 * UserId, then branches on whether PoolId still holds its -1 default.
 */
using VdcCommon.VdcQueries;
using System.Management.Automation;
using System;

namespace CalvaRix
{
    [Cmdlet(VerbsCommon.Get, NounList.User, DefaultParameterSetName = ParameterSetList.Details)]
    public class PSCmdlet_Get_User : PSUserCmdlet
    {

        CLIUser _userObject;
        Guid _userId;
        /// <summary>
        /// -1 means no pool; only the pool set binds PoolId, so the Details and Object sets always
        /// go to GetUser.
        /// </summary>
        int _poolId = -1;

        [Parameter(Position = 0, ParameterSetName = ParameterSetList.Details, Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public Guid UserId
        {
            get { return _userId; }
            set { _userId = value; }
        }

        [Parameter(Position = 0, ParameterSetName = ParameterSetList.Object, Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public CLIUser UserObject
        {
            get { return _userObject; }
            set { _userObject = value; }
        }

        [Parameter(Position = 0, ParameterSetName = "pool", Mandatory = true, ValueFromPipelineByPropertyName = true)]
        public int PoolId
        {
            get { return _poolId; }
            set { _poolId = value;}
        }

        protected override string getErrorType()
        {
            return "UnableToGetVm";
        }

        protected override void QProcessRecord()
        {
            switch(ParameterSetName)
            {
                case ParameterSetList.Details: break;
                case "pool": break;
                case ParameterSetList.Object:
                {
                    // Copying the id into UserId lets GetUser serve both the Details and Object
                    // sets.
                    UserId = UserObject.dbUser.user_id;
                    break;
                }
                default:
                {
                    ThrowErrorInvalidParameterSet();
                 return;
                }
            }

            if (_poolId == -1)
            {
                GetUser();
            }
            else
            {
                GetPoolUsers();
            }
        }
        private void GetUser()
        {
            WriteObject(PSUserCmdlet.GetUserById(UserId,true));
        }
        private void GetPoolUsers()
        {
            // The pool is fetched by id only to get its name, because SearchUsersByVmPool searches
            // by pool name; each match is written as its own pipeline object.
            CLIVmPool vmPool = CLIVmPoolCmdlet.GetVmPoolById(PoolId,true);
            foreach (CLIUser user in SearchUsersByVmPool(vmPool.Name))
            {
                WriteObject(user);
            }
        }
    }
}
