/*
 * Each test adds an entity through DbFacade.Instance (shortened to Db), reads it back, changes one
 * field, saves it and reads it again. It then removes the entity in a finally block and, after
 * that block, checks that a read by id gives null. Names come from Unique, so repeated runs and
 * rows already in the database do not clash. The host and VM tests take their cluster id from the
 * group named "Default", which must exist beforehand.
 */
using System;
using System.Linq;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcUtils;
using Xunit;

namespace Tests.VdcDAL
{
    /// <summary>
    /// Add, read, update and remove through DbFacade against the real database (telvatix on 127.0.0.1).
    /// </summary>
    public class DbFacadeTests
    {
        /// <summary>
        /// Appends the first eight of the 32 hex digits of a new Guid in "N" format, so
        /// Unique("host-") gives a 13-character name: host- followed by eight hex digits.
        /// </summary>
        private static string Unique(string prefix)
        {
            return prefix + Guid.NewGuid().ToString("N").Substring(0, 8);
        }

        private static DbFacade Db
        {
            get { return DbFacade.Instance; }
        }

        [Fact]
        public void HostIsAddedReadUpdatedAndRemoved()
        {
            VdsStatic host = new VdsStatic
            {
                vds_name = Unique("host-"),
                host_name = Unique("h") + ".vdc.local",
                ManagmentIp = "127.0.0.1",
                port = 54321,
                vds_group_id = Db.GetVdsGroupByGroupName("Default").ID,
                vds_type = VDSType.VDS
            };
            Db.AddVdsStatic(host);
            try
            {
                // The dynamic row shares the static row's vds_id and is added only after it. The
                // finally block removes the two in the reverse order.
                Db.AddVdsDynamic(new VdsDynamic { vds_id = host.vds_id, status = VDSStatus.Maintenance });
                Assert.Equal(host.host_name, Db.GetVdsStaticById(host.vds_id).host_name);
                Assert.Equal(VDSStatus.Maintenance, Db.GetVdsDynamicById(host.vds_id).status);

                host.vds_name = host.vds_name + "-b";
                // After the rename, a lookup by the new name finds the same id.
                Db.UpdateVdsStatic(host);
                Assert.Equal(host.vds_id, Db.GetVdsStaticByName(host.vds_name).vds_id);
            }
            finally
            {
                Db.RemoveVdsDynamic(host.vds_id);
                Db.RemoveVdsStatic(host.vds_id);
            }
            // This check sits after the finally block, so it runs only when the body completed
            // without an exception.
            Assert.Null(Db.GetVdsStaticById(host.vds_id));
        }

        [Fact]
        public void VmIsAddedReadUpdatedAndRemoved()
        {
            VmStatic vm = new VmStatic
            {
                vm_guid = Guid.NewGuid(),
                vm_name = Unique("vm-"),
                vds_group_id = Db.GetVdsGroupByGroupName("Default").ID,
                vmt_guid = Guid.Empty,
                mem_size_mb = 512,
                num_of_monitors = 1,
                num_of_sockets = 1,
                cpu_per_socket = 1,
                creation_date = DateTime.Now
            };
            Db.AddVmStatic(vm);
            try
            {
                Assert.Equal(vm.vm_name, Db.GetVmStaticById(vm.vm_guid).vm_name);

                vm.mem_size_mb = 1024;
                // SaveVmStatic updates the existing row: the memory read back is the new 1024.
                Db.SaveVmStatic(vm);
                Assert.Equal(1024, Db.GetVmStaticById(vm.vm_guid).mem_size_mb);

                // its interface is updated in place
                interface_dynamic iface = new interface_dynamic { id = Guid.NewGuid(), name = "nic1", vm_guid = vm.vm_guid, mac_addr = "00:1a:4a:00:00:01" };
                Db.addVmInterface(iface);
                // The interface update goes through a repository built on the database named by
                // the DefaultDataBaseName setting, not through DbFacade.
                var repository = new interface_dynamicRepository(Config.GetValue<string>(ConfigValues.DefaultDataBaseName));
                iface.name = "nic2";
                repository.UpdateVm(iface);
                Assert.Equal("nic2", repository.Getvm_interfaceByid(iface.id).name);
            }
            finally
            {
                Db.RemoveVmStatic(vm.vm_guid);
            }
            Assert.Null(Db.GetVmStaticById(vm.vm_guid));
        }

        [Fact]
        public void DataCenterIsAddedReadUpdatedAndRemoved()
        {
            storage_pool pool = new storage_pool
            {
                id = Guid.NewGuid(),
                name = Unique("dc-"),
                description = "data centre of the DAL tests",
                storage_pool_type = StorageType.NFS,
                status = StoragePoolStatus.Uninitialized,
                compatibility_version = new Version(2, 2)
            };
            Db.AddStoragePool(pool);
            try
            {
                Assert.Equal(pool.name, Db.GetStoragePoolById(pool.id).name);

                pool.description = "renamed";
                Db.UpdateStoragePool(pool);
                Assert.Equal("renamed", Db.GetStoragePoolById(pool.id).description);
            }
            finally
            {
                Db.RemoveStoragePool(pool.id);
            }
            Assert.Null(Db.GetStoragePoolById(pool.id));
        }

        [Fact]
        public void TagIsAddedReadUpdatedAndRemoved()
        {
            tags tag = new tags { tag_name = Unique("tag-"), description = "first", parent_id = null, IsReadonly = false };
            Db.AddTag(tag);
            try
            {
                // tag_id is never set here, so this read relies on AddTag filling it in on the
                // object.
                Assert.Equal(tag.tag_name, Db.GetTagByTagId(tag.tag_id).tag_name);

                tag.description = "second";
                Db.UpdateTag(tag);
                Assert.Equal("second", Db.GetTagByTagName(tag.tag_name).description);
            }
            finally
            {
                Db.RemoveTag(tag.tag_id);
            }
            Assert.Null(Db.GetTagByTagId(tag.tag_id));
        }

        [Fact]
        public void BookmarkIsAddedReadUpdatedAndRemoved()
        {
            bookmarks bookmark = new bookmarks { bookmark_name = Unique("bm-"), bookmark_value = "Vms: status=up" };
            Db.AddBookmark(bookmark);
            // The bookmark's id is read back by name after AddBookmark. It is copied onto the
            // object so that UpdateBookmark targets that row, and the finally block removes by the
            // same id.
            int id = Db.GetBookmarkByName(bookmark.bookmark_name).bookmark_id;
            try
            {
                bookmark.bookmark_id = id;
                bookmark.bookmark_value = "Hosts: status=up";
                Db.UpdateBookmark(bookmark);
                Assert.Equal("Hosts: status=up", Db.GetBookmarkById(id).bookmark_value);
            }
            finally
            {
                Db.RemoveBookmark(id);
            }
            Assert.Null(Db.GetBookmarkById(id));
        }
    }
}
