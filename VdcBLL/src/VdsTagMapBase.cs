using System;
using System.Collections.Generic;
using System.Linq;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcCommon.VdcAction;

namespace VdcBLL
{
    /// <summary>
    /// This is the base class for attaching and detaching tag from a VDS
    /// </summary>
    internal abstract class VdsTagMapBase : TagsCommandBase
    {
        /// <summary>
        /// VDS ids are integers, unlike the Guid ids of the other entity lists.
        /// </summary>
        protected List<Int32> VdsList { get { return VdsTagMapParameters.EntitiesId; } }

        internal VdsTagMapBase(AttachVdsToTagParameters parameters)
            : base(parameters) 
        { 
        }

        private  AttachVdsToTagParameters VdsTagMapParameters
        {
            get { return Parameters as AttachVdsToTagParameters; }
        }
        protected override bool CanDoAction()
        {
            // Zero is allowed and negative ids are rejected. The tag's existence is not checked.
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
