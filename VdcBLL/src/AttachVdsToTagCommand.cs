/*
 * Attaches one tag to each VDS id in the request and skips pairs that are already mapped. Host
 * names are collected for the audit log. noActionDone is cleared by the first new mapping, and the
 * audit getter checks it before Succeeded.
 */
using System;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcCommon.VdcAction;

namespace VdcBLL
{
    /// <summary>
    /// Class for attaching a tag to a VDS
    /// </summary>
    internal class AttachVdsToTagCommand : VdsTagMapBase
    {
        internal AttachVdsToTagCommand(AttachVdsToTagParameters parameters)
            : base(parameters) { }

        protected override void ExecuteCommand()
        {
            tags_vds_map newTagVds;
            VDS vds;
            if (TagId != null)
            {
                foreach (Int32 vdsId in VdsList)
                {
                    // The VDS is looked up only for its name. A missing VDS is still mapped but is
                    // not named.
                    vds = DbFacade.Instance.GetVdsByVdsId(vdsId);
                    // For example, with ids [3,5] where 5 is already mapped, 3 is written and
                    // listed in VdsNames, 5 is only listed in VdsNamesExists, and the audit type
                    // is TAG_ATTACHED_VDSS.
                    if (DbFacade.Instance.GetTagVdsBytagIdAndByVdsId((int)TagId, vdsId) == null)
                    {
                        if (vds != null)
                        { AppendCustomValue("VdsNames", vds.vds_name, ", "); }
                        newTagVds = new tags_vds_map((int)TagId, vdsId);
                        DbFacade.Instance.AttachVdsToTag(newTagVds);
                        noActionDone = false;

                    }
                    else if (vds != null)
                    { AppendCustomValue("VdsNamesExists", vds.vds_name, ", "); }
                }
            }
            // Set even when TagId is null, so an empty or fully pre-attached list logs
            // TAG_ALREADY_ATTACHED_VDSS.
            Succeeded = true;
        }

        public override AuditLogType AuditLogTypeValue
        {
            get
            {
                if (noActionDone) return AuditLogType.TAG_ALREADY_ATTACHED_VDSS;
                return Succeeded ? AuditLogType.TAG_ATTACHED_VDSS : AuditLogType.TAG_ATTACH_FAILED_VDSS;
            }
        }
       
    }
}
