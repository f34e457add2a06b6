/*
 * Detaches a tag from each host id in VdsList that currently carries it and logs each detached
 * host's name. Host ids here are Int32, not the Guids used by the other entity lists.
 */
using System;
using System.Linq;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcCommon.VdcAction;

namespace VdcBLL
{
    /// <summary>
    /// Class for detaching a tag from a VDS
    /// </summary>
    internal class DetachVdsFromTagCommand : VdsTagMapBase
    {
        internal DetachVdsFromTagCommand(AttachVdsToTagParameters parameters): base(parameters) { }

        protected override void ExecuteCommand()
        {
            VDS vds;
            foreach (Int32 vdsId in VdsList)
            {               
                if (TagId != null)
                {
                    // The host is looked up only after the mapping is known to exist, so names are
                    // logged only for hosts that are actually detached.
                    if (DbFacade.Instance.GetTagVdsBytagIdAndByVdsId((int)TagId, vdsId) != null)
                    {
                        vds = DbFacade.Instance.GetVdsByVdsId(vdsId);
                        if (vds != null)
                        { AppendCustomValue("VdsNames", vds.vds_name, ", "); }
                        DbFacade.Instance.DetachVdsFromTag((int)TagId, vdsId);
                        Succeeded = true;
                    }
                }                
            }
        }

        public override AuditLogType AuditLogTypeValue
        {
            get
            {
                // noActionDone is never changed here, so a run with nothing to detach logs
                // TAG_DETACH_FAILED_VDSS.
                return Succeeded ? AuditLogType.TAG_DETACHED_VDSS : AuditLogType.TAG_DETACH_FAILED_VDSS;
            }
        }
       
    }
}
