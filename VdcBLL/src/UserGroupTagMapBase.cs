using System;
using System.Collections.Generic;
using System.Linq;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcCommon.VdcAction;

namespace VdcBLL
{
    /// <summary>
    /// This is the base class for attaching and detaching tag from an AD group
    /// </summary>
    internal abstract class UserGroupTagMapBase : TagsCommandBase
    {
        /// <summary>
        /// Unlike the user and VDS bases, this base does not override CanDoAction, so it does no
        /// TagId range check.
        /// </summary>
        protected List<Guid> GroupList { get { return GroupTagMapParameters.EntitiesId; } }

        internal UserGroupTagMapBase(AttachEntityToTagParameters parameters)
            : base(parameters) { }

        private AttachEntityToTagParameters GroupTagMapParameters
        {
            get { return Parameters as AttachEntityToTagParameters; }
        } 
    }
}
