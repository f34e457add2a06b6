using System;
using System.Collections.Generic;
using System.Linq;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcCommon.VdcAction;

namespace VdcBLL
{
    /// <summary>
    /// The base class for attaching and deticing a tag to/from a user 
    /// </summary>
    internal abstract class UserTagMapBase : TagsCommandBase
    {
        protected List<Guid> UserList { get { return UserTagMapParameters.EntitiesId; } }

        internal UserTagMapBase(AttachEntityToTagParameters parameters)
            : base(parameters) { }

        private AttachEntityToTagParameters UserTagMapParameters
        {
            get { return Parameters as AttachEntityToTagParameters; }
        }
        
        protected override bool CanDoAction()
        {
            // Zero is allowed and any negative id is rejected. The check does not look up whether
            // the tag exists.
            if (TagId!=null && TagId.Value>-1)
            {
                return true;
            }
            // Tag ID field contains an invaid value!
            ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VDC_CAN_NOT_DO_ACTION_TAG_WAS_NOT_INITIALIZED.ToString());
            return false;
        }
    }
}
