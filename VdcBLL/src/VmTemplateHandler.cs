/*
 * Reads and changes VM template records through DbFacade. UpdateDisksFromDb rebuilds a template's
 * in-memory disk collections from its template disks and their snapshot rows.
 * GetDiskImageListByDiskImageTemplateList resolves a list of template disks into disk images. The
 * lock, unlock and illegal helpers all go through SetVmTemplateStatus, which loads the template,
 * sets its status and saves it. A static constructor registers the permitted template field names
 * once, before the class is first used.
 */
using VdcDAL;
using System.Collections.Generic;
using System;
using VdcDAL.DbBroker;

namespace VdcBLL
{
    /// <summary>
    /// This class manages VmTemplate objects based on business rules and DB operations.
    /// </summary>
    internal class VmTemplateHandler
    {
        internal static readonly Guid BlankVmTemplateId = new Guid("00000000-0000-0000-0000-000000000000");
        /// <summary>
        /// Holds the field names registered as permitted for templates. It is shared by every
        /// caller and filled only by the static constructor.
        /// </summary>
        internal static VdcUtils.ObjectIdentityChecker mUpdateVmTemplate;
        static VmTemplateHandler()
        {
            mUpdateVmTemplate = new VdcUtils.ObjectIdentityChecker(typeof(VmTemplateHandler));
            // Names are added in two batches, and together the batches make up the whole permitted
            // set.
            mUpdateVmTemplate.AddPermittedFields(new string[] 
            { "name", "description", "domain", "os", "OsType", "is_auto_suspend", "Interfaces"});
            mUpdateVmTemplate.AddPermittedFields(new string[]
            { "mem_size_mb", "num_of_sockets",
                "cpu_per_socket", "vds_group_id", "num_of_monitors", "usb_policy", "time_zone",
                "DiskMap", "default_boot_sequence", "iso_path", "DiskImageMap",
                "default_display_type", "priority", "auto_startup","is_stateless"});

        }

        /// <summary>
        /// this function adds to the template all the disk information for this template:
        /// size, type and the images.
        /// </summary>
        public static void UpdateDisksFromDb(VmTemplate vmt)
        {
            // All three collections are emptied first, so calling this again rebuilds them instead
            // of adding entries twice.
            vmt.DiskMap.Clear();
            vmt.DiskImageMap.Clear();
            vmt.DiskList.Clear();

            List<DiskImageTemplate> diskImageList = DbFacade.Instance.GetVmTemplateDisks(vmt.vmt_guid);
            foreach (DiskImageTemplate image in diskImageList)
            {
                vmt.DiskMap.Add(image.internal_drive_mapping, image);
                //set the size to the largest size the disk
                //  size needed is always the largest size before it was made sparse
                vmt.SizeGB = Convert.ToDouble(image.size) / Convert.ToDouble(1024 * 1024 * 1024);

                /// Terrible hack for not having template images
                DiskImage d =DbFacade.Instance.GetSnapshotById(image.image_guid);
                // Only template disks that have a snapshot row go into DiskImageMap and DiskList.
                // DiskMap gets every disk, so it can hold more entries than the other two.
                if (d != null)
                {
                    vmt.DiskImageMap.Add(image.internal_drive_mapping, d);
                    vmt.DiskList.Add(d);
                }
            }
        }

        public static List<DiskImage> GetDiskImageListByDiskImageTemplateList(VmTemplate vmTemplate, List<DiskImageTemplate> templateImages)
        {
            List<DiskImage> diskImageList = new List<DiskImage>();
            // For the template whose id equals BlankVmTemplateId, nothing is looked up and an
            // empty list comes back.
            if (vmTemplate.vmt_guid != BlankVmTemplateId)
            {
                foreach (DiskImageTemplate diskImageTemplate in templateImages)
                {
                    // One entry is added per template disk, in the order of templateImages,
                    // whatever the lookup returns.
                    DiskImage diskImage = DbFacade.Instance.GetSnapshotById(diskImageTemplate.image_guid);
                    diskImageList.Add(diskImage);
                }
            }
            return diskImageList;

        }

        public static void LockVmTemplate(Guid vmTemplateGuid)
        {
            SetVmTemplateStatus(vmTemplateGuid, VmTemplateStatus.Locked);
        }

        public static void UnLockVmTemplate(Guid vmTemplateGuid)
        {
            SetVmTemplateStatus(vmTemplateGuid, VmTemplateStatus.OK);
        }

        public static void MarkVmTemplateAsIllegal(Guid vmTemplateGuid)
        {
            SetVmTemplateStatus(vmTemplateGuid, VmTemplateStatus.Illegal);
        }

        private static void SetVmTemplateStatus(Guid vmTemplateGuid, VmTemplateStatus status)
        {
            VmTemplate vmTemplate = DbFacade.Instance.getVmTemplateByVmtGuid(vmTemplateGuid);
            // If no template matches the id, only a warning is logged. No exception is thrown and
            // nothing is saved, so callers cannot tell this from success.
            if (vmTemplate != null)
            {
                vmTemplate.status = status;
                DbFacade.Instance.saveVmTemplate(vmTemplate);
            }
            else
            {
                VdcUtils.QLogger.Instance.WarnFormat("VmTemplateHandler::SetVmTemplateStatus: vmTemplate is null, not setting status '{0}' to vmTemplate", status);

            }
        }
    }
}
