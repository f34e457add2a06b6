using System;
using System.Collections.Generic;
using System.Linq;
using VdcCommon.Ovf;
using VdcDAL;
using Xunit;

namespace Tests.VdcCommon
{
    /// <summary>
    /// Export writes a VM (or template) with its disks and NICs as OVF; import reads it back.
    /// Export/import of VMs and the import candidates rest on this round trip.
    /// </summary>
    public class OvfTests
    {
        /// <summary>
        /// This is the number of bytes in one gigabyte. Every disk size below is built from it.
        /// </summary>
        private const long GB = 1024L * 1024 * 1024;

        /// <summary>
        /// Sets every field export writes. Timestamps are local-kind with a morning hour; the
        /// afternoon case is tested separately.
        /// </summary>
        private static DiskImage Disk(Guid group, Guid id, Guid parent, string drive, long size, bool boot)
        {
            return new DiskImage
            {
                image_guid = id,
                image_group_id = group,
                ParentId = parent,
                internal_drive_mapping = drive,
                size = size,
                actual_size = 2 * GB,
                volume_format = VolumeFormat.COW,
                volume_type = VolumeType.Sparse,
                disk_interface = DiskInterface.VirtIO,
                disk_type = DiskType.System,
                boot = boot,
                description = "disk " + drive,
                appList = "app1,app2",
                storage_id = Guid.NewGuid(),
                vm_snapshot_id = Guid.NewGuid(),
                creation_date = new DateTime(2010, 3, 7, 1, 5, 9, DateTimeKind.Local),
                lastModified = new DateTime(2010, 3, 7, 1, 5, 9, DateTimeKind.Local)
            };
        }

        /// <summary>
        /// The two NICs have different names, networks and types, so order and each field can be
        /// told apart after import.
        /// </summary>
        private static VM Vm()
        {
            VM vm = new VM();
            vm.StaticData.vm_guid = Guid.NewGuid();
            vm.StaticData.vmt_guid = Guid.NewGuid();
            vm.StaticData.vm_name = "vm1";
            vm.StaticData.description = "first vm";
            vm.StaticData.os = VmOsType.WindowsXP;
            vm.StaticData.mem_size_mb = 1024;
            vm.StaticData.num_of_sockets = 2;
            vm.StaticData.cpu_per_socket = 2;
            vm.StaticData.num_of_monitors = 2;
            vm.StaticData.usb_policy = UsbPolicy.Disabled;
            vm.Interfaces.Add(new Interface { name = "nic1", network_name = "rhevm", mac_addr = "00:1a:4a:16:01:51", type = 3 });
            vm.Interfaces.Add(new Interface { name = "nic2", network_name = "storage", mac_addr = "00:1a:4a:16:01:52", type = 0 });
            return vm;
        }

        [Fact]
        public void ExportThenImportVm_KeepsVmDisksAndNics()
        {
            VM vm = Vm();
            Guid group = Guid.NewGuid(), baseId = Guid.NewGuid(), leafId = Guid.NewGuid(), otherGroup = Guid.NewGuid(), otherId = Guid.NewGuid();
            // Base and leaf share a group and drive "1", with the leaf's parent being the base.
            // The base's size is 10 GB plus 5 bytes, so it is not a whole number of gigabytes.
            List<DiskImage> disks = new List<DiskImage>
            {
                Disk(group, baseId, Guid.Empty, "1", 10 * GB + 5, true),
                Disk(group, leafId, baseId, "1", 10 * GB, true),
                Disk(otherGroup, otherId, Guid.Empty, "2", 3 * GB, false)
            };

            OvfManager manager = new OvfManager();
            string ovf;
            manager.ExportVm(out ovf, vm, disks);

            // IsOvfTemplate must tell a VM's OVF apart from a template's.
            Assert.False(manager.IsOvfTemplate(ovf));

            VM read;
            List<DiskImage> readDisks;
            manager.ImportVm(ovf, out read, out readDisks);

            Assert.Equal(vm.StaticData.vm_guid, read.StaticData.vm_guid);
            Assert.Equal(vm.StaticData.vmt_guid, read.StaticData.vmt_guid);
            Assert.Equal("vm1", read.StaticData.vm_name);
            Assert.Equal(VmOsType.WindowsXP, read.StaticData.os);
            Assert.Equal(1024, read.StaticData.mem_size_mb);
            Assert.Equal(2, read.StaticData.num_of_sockets);
            Assert.Equal(2, read.StaticData.num_of_monitors);
            Assert.Equal(UsbPolicy.Disabled, read.StaticData.usb_policy);

            Assert.Equal(3, readDisks.Count);
            DiskImage leaf = readDisks.Single(d => d.image_guid == leafId);
            Assert.Equal(group, leaf.image_group_id);
            Assert.Equal(baseId, leaf.ParentId);
            Assert.Equal("1", leaf.internal_drive_mapping);
            // Disk() never sets vm_guid, so this value comes from the imported VM.
            Assert.Equal(vm.StaticData.vm_guid, leaf.vm_guid);
            Assert.Equal(VolumeFormat.COW, leaf.volume_format);
            Assert.Equal(VolumeType.Sparse, leaf.volume_type);
            Assert.True(leaf.boot);
            // Each disk gets a random storage_id, so the comparison is against the exported disk
            // itself.
            Assert.Equal(disks[1].storage_id, leaf.storage_id);
            // Sizes travel in whole gigabytes, rounded down.
            Assert.Equal(10 * GB, readDisks.Single(d => d.image_guid == baseId).size);
            // actual_size is an exact 2 GB and survives the whole-gigabyte rounding unchanged.
            Assert.Equal(2 * GB, leaf.actual_size);
            DiskImage other = readDisks.Single(d => d.image_guid == otherId);
            Assert.Equal("2", other.internal_drive_mapping);
            Assert.Equal(Guid.Empty, other.ParentId);
            Assert.False(other.boot);

            // NICs come back in the order they were exported.
            Assert.Equal(new[] { "nic1", "nic2" }, read.Interfaces.Select(i => i.name).ToArray());
            Assert.Equal("rhevm", read.Interfaces[0].network_name);
            Assert.Equal("00:1a:4a:16:01:51", read.Interfaces[0].mac_addr);
            Assert.Equal(3, read.Interfaces[0].type);
        }

        [Fact]
        public void ExportTemplate_IsReadAsTemplateWithItsDisks()
        {
            VmTemplate template = new VmTemplate();
            template.vmt_guid = Guid.NewGuid();
            template.name = "tpl";
            template.os = VmOsType.WindowsXP;
            template.mem_size_mb = 512;
            template.num_of_sockets = 1;
            template.cpu_per_socket = 1;
            Guid group = Guid.NewGuid(), id = Guid.NewGuid();
            // A whole 5 GB disk means no rounding is involved in the size check below.
            List<DiskImage> disks = new List<DiskImage> { Disk(group, id, Guid.Empty, "1", 5 * GB, true) };

            OvfManager manager = new OvfManager();
            string ovf;
            manager.ExportTemplate(out ovf, template, disks);

            Assert.True(manager.IsOvfTemplate(ovf));

            VmTemplate read;
            List<DiskImage> readDisks;
            manager.ImportTemplate(ovf, out read, out readDisks);
            Assert.Equal(template.vmt_guid, read.vmt_guid);
            Assert.Equal("tpl", read.name);
            Assert.Equal(512, read.mem_size_mb);
            DiskImage disk = readDisks.Single();
            Assert.Equal(id, disk.image_guid);
            Assert.Equal(group, disk.image_group_id);
            // Disk() never sets container_guid; import fills it with the template's id.
            Assert.Equal(template.vmt_guid, disk.container_guid);
            Assert.Equal(5 * GB, disk.size);
        }

        [Fact]
        public void ExportThenImportVm_KeepsAnAfternoonDiskDate()
        {
            // This is an hour past noon, unlike the hour in Disk(), so the full hour must survive
            // the round trip.
            DateTime afternoon = new DateTime(2010, 3, 7, 13, 5, 9, DateTimeKind.Utc).ToLocalTime();
            DiskImage disk = Disk(Guid.NewGuid(), Guid.NewGuid(), Guid.Empty, "1", 5 * GB, true);
            disk.creation_date = afternoon;

            OvfManager manager = new OvfManager();
            string ovf;
            manager.ExportVm(out ovf, Vm(), new List<DiskImage> { disk });

            VM read;
            List<DiskImage> readDisks;
            manager.ImportVm(ovf, out read, out readDisks);
            Assert.Equal(afternoon, readDisks.Single().creation_date);
        }
    }
}
