using System;
using System.Collections.Generic;
using System.Linq;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcCommon.VdcAction;

namespace VdcBLL
{
    /// <summary>
    /// This is the base class for attaching and detaching tag from a vm/template
    /// </summary>
    internal abstract class VmsTagMapBase : TagsCommandBase
    {
        /// <summary>
        /// VM and template ids share this list. No CanDoAction override here means TagId is only
        /// checked for null at execution.
        /// </summary>
        protected List<Guid> VmsList { get { return VmsTagMapParameters.EntitiesId; } }

        internal VmsTagMapBase(AttachEntityToTagParameters parameters)
            : base(parameters) { }

        private AttachEntityToTagParameters VmsTagMapParameters
        {
            get { return Parameters as AttachEntityToTagParameters; }
        }
    }
}
