using System;
using System.Collections.Generic;
using System.Linq;
using Tests.BllHosts;
using Tests.BllVms;
using VdcCommon.VdcAction;
using VdcCommon.VdcQueries;
using VdcDAL;
using VdcDAL.DbBroker;
using Xunit;

namespace Tests.BllExport
{
    /// <summary>
    /// A VM exported to an NFS export domain (its images copied and its OVF written on the host
    /// agent stand-in), listed from there (the OVF read back by VdcCommon's OvfManager) and imported into
    /// the data domain, through Backend.RunAction/RunQuery.
    /// </summary>
    [Collection("BllVms")]
    public class ExportImportTests
    {
        /// <summary>
        /// This is static because xUnit builds a new instance for every test. That way each stand
        /// adds and attaches its export domain only once across all the tests that share it.
        /// </summary>
        private static readonly Dictionary<VmStand, Guid> ExportDomains = new Dictionary<VmStand, Guid>();
        private readonly VmStand _stand;

        public ExportImportTests(VmStand stand)
        {
            _stand = stand;
        }

        /// <summary>
        /// The stand's export domain, added and made Active once. Export domains come with the data
        /// centre version's option ShowEmailOption (off as installed): set for the attach, then removed.
        /// </summary>
        private Guid ExportDomain()
        {
            Guid export;
            if (ExportDomains.TryGetValue(_stand, out export))
            {
                return export;
            }
            export = _stand.AddNfsDomain("export", StorageDomainType.ImportExport);
            // The first attach must be refused as not supported. This shows that the option below
            // is what lets the attach through.
            VdcReturnValueBase refused = _stand.Run(VdcActionType.AttachStorageDomainToPool, new StorageDomainPoolParametersBase(export, _stand.DataCentre));
            Assert.Contains(VdcBllMessages.NOT_SUPPORTED_IN_THIS_VERSION.ToString(), refused.CanDoActionMessages);
            string version = DbFacade.Instance.GetStoragePoolById(_stand.DataCentre).compatibility_version.ToString();
            // The row is scoped to the pool's compatibility version, so only this data centre's
            // version is switched on.
            DbFacade.Instance.AddVdcOption(new VdcOption { option_name = global::VdcUtils.ConfigValues.ShowEmailOption.ToString(), option_value = "true", version = version });
            // ConfigUtils is replaced after each change to vdc_options, here and in the finally
            // block, so that Config reads the options anew.
            global::VdcUtils.Config.ConfigUtils = new global::VdcDAL.DbBroker.Generic.DBConfigUtils();
            try
            {
                _stand.Attach(export);
            }
            finally
            {
                // This runs in finally and removes every ShowEmailOption row, whatever its
                // version. A failed attach therefore cannot leave the option on for other tests.
                DbFacade.Instance.GetVdcOptionBySql("select * from vdc_options where option_name = 'ShowEmailOption'").ForEach(o => DbFacade.Instance.RemoveVdcOption(o.option_id));
                global::VdcUtils.Config.ConfigUtils = new global::VdcDAL.DbBroker.Generic.DBConfigUtils();
            }
            // The domain is cached only after a successful attach. If the attach fails, the next
            // test adds a new domain.
            ExportDomains[_stand] = export;
            return export;
        }

        private List<VM> Exported(Guid export)
        {
            return (List<VM>)_stand.Query(VdcQueryType.GetVmsFromExportDomain, new GetAllFromExportDomainQueryParamenters(_stand.DataCentre, export) { GetAll = true });
        }

        [Fact]
        public void VmIsExportedListedAndImported()
        {
            Guid export = ExportDomain();
            string name = BackendSession.Name("exp");
            Guid vm = _stand.AddVm(name);

            // to a domain that is no export domain: refused
            VdcReturnValueBase wrong = _stand.Run(VdcActionType.ExportVm, new MoveVmParameters(vm, _stand.IsoDomain));
            Assert.False(wrong.Succeeded);
            Assert.Contains(VdcBllMessages.USER_EXPORT_VM_WITH_INVALID_DOMAIN_TYPE.ToString(), wrong.CanDoActionMessages);

            VdcReturnValueBase exported = _stand.Run(VdcActionType.ExportVm, new MoveVmParameters(vm, export));
            Assert.True(exported.Succeeded, HostTests.Why(exported));
            // The export runs asynchronously. The VM must be back Down before its disks and the
            // export domain are checked.
            Assert.Equal(VMStatus.Down, VmStand.WaitFor(vm, VMStatus.Down));
            // a copy: the VM's own disks stay on the data domain
            Assert.All(DbFacade.Instance.GetImagesByVmGuid(vm), d => Assert.Equal(_stand.DataDomain, d.storage_id));

            // the OVF the export wrote, read back from the export domain
            VM read = null;
            // This polls up to 120 × 500 ms = 60 s, until the OVF written by the export can be
            // listed.
            for (int i = 0; i < 120 && read == null; i++)
            {
                read = Exported(export).SingleOrDefault(v => v.vm_guid == vm);
                if (read == null)
                {
                    System.Threading.Thread.Sleep(500);
                }
            }
            Assert.NotNull(read);
            Assert.Equal(name, read.vm_name);
            // Two disks and two interfaces are expected, matching the VM that was exported.
            Assert.Equal(2, read.DiskMap.Count);
            Assert.Equal(2, read.Interfaces.Count);

            // the VM is still in the system: its import is refused
            VdcReturnValueBase twice = _stand.Run(VdcActionType.ImportVm, new ImportVmParameters(read, export, _stand.DataDomain, _stand.DataCentre, _stand.Cluster));
            Assert.False(twice.Succeeded);
            Assert.Contains(VdcBllMessages.VM_CANNOT_IMPORT_VM_EXISTS.ToString(), twice.CanDoActionMessages);

            VdcReturnValueBase removed = _stand.Run(VdcActionType.RemoveVm, new RemoveVmParameters(vm, false));
            Assert.True(removed.Succeeded, HostTests.Why(removed));
            // Removal finishes asynchronously. The import below would be refused as
            // VM_CANNOT_IMPORT_VM_EXISTS while the static row remains.
            for (int i = 0; i < 120 && DbFacade.Instance.GetVmStaticById(vm) != null; i++)
            {
                System.Threading.Thread.Sleep(500);
            }

            // The OVF is read again after the removal. Single throws if the entry is gone or
            // appears twice.
            read = Exported(export).Single(v => v.vm_guid == vm);
            VdcReturnValueBase imported = _stand.Run(VdcActionType.ImportVm, new ImportVmParameters(read, export, _stand.DataDomain, _stand.DataCentre, _stand.Cluster));
            Assert.True(imported.Succeeded, HostTests.Why(imported));
            // The import keeps the exported VM's guid, so the same id is waited on and read back.
            Assert.Equal(VMStatus.Down, VmStand.WaitFor(vm, VMStatus.Down));
            Assert.Equal(name, DbFacade.Instance.GetVmStaticById(vm).vm_name);
            List<DiskImage> disks = DbFacade.Instance.GetImagesByVmGuid(vm);
            Assert.Equal(2, disks.Count);
            Assert.All(disks, d => Assert.Equal(_stand.DataDomain, d.storage_id));
            Assert.Equal(2, DbFacade.Instance.getIterfacesByVmId(vm).Count);
        }
        [Fact]
        public void TemplateIsExportedAndListed()
        {
            Guid export = ExportDomain();
            Guid vm = _stand.AddVm(BackendSession.Name("master"));
            string name = BackendSession.Name("tpl");
            VdcReturnValueBase made = _stand.Run(VdcActionType.AddVmTemplate, new AddVmTemplateParameters(DbFacade.Instance.GetVmStaticById(vm), name, "from a VM"));
            Assert.True(made.Succeeded, HostTests.Why(made));
            Guid template = (Guid)made.ActionReturnValue;
            Assert.Equal(VmTemplateStatus.OK, WaitForTemplate(template));
            // The source VM is locked while the template is made, and it must be Down before
            // RemoveVm.
            Assert.Equal(VMStatus.Down, VmStand.WaitFor(vm, VMStatus.Down));
            Assert.True(_stand.Run(VdcActionType.RemoveVm, new RemoveVmParameters(vm, false)).Succeeded);

            VdcReturnValueBase exported = _stand.Run(VdcActionType.ExportVmTemplate, new MoveOrCopyParameters(template, export));
            Assert.True(exported.Succeeded, HostTests.Why(exported));
            Assert.Equal(VmTemplateStatus.OK, WaitForTemplate(template));
            // A default KeyValuePair has a null Key. This is what FirstOrDefault gives when the
            // template is not listed, so null Key means "not yet".
            KeyValuePair<VmTemplate, List<DiskImage>> read = default(KeyValuePair<VmTemplate, List<DiskImage>>);
            for (int i = 0; i < 120 && read.Key == null; i++)
            {
                read = Templates(export).FirstOrDefault(t => t.Key.vmt_guid == template);
                if (read.Key == null)
                {
                    System.Threading.Thread.Sleep(500);
                }
            }
            Assert.NotNull(read.Key);
            Assert.Equal(name, read.Key.name);
            Assert.Equal(2, read.Value.Count);

            // the template is still in the system: its import is refused
            VdcReturnValueBase twice = _stand.Run(VdcActionType.ImportVmTemplate, new ImprotVmTemplateParameters(_stand.DataCentre, export, _stand.DataDomain, _stand.Cluster, read.Key));
            Assert.False(twice.Succeeded);
            Assert.Contains(VdcBllMessages.VM_TEMPLATE_WITH_SAME_GUID_EXIST_IN_REPO.ToString(), twice.CanDoActionMessages);

            // removed (its image tasks end the command), then imported back from the export domain
            RemoveTemplate(template);
            read = Templates(export).Single(t => t.Key.vmt_guid == template);
            VdcReturnValueBase imported = _stand.Run(VdcActionType.ImportVmTemplate, new ImprotVmTemplateParameters(_stand.DataCentre, export, _stand.DataDomain, _stand.Cluster, read.Key));
            Assert.True(imported.Succeeded, HostTests.Why(imported));
            Assert.Equal(VmTemplateStatus.OK, WaitForTemplate(template));
            Assert.Equal(name, DbFacade.Instance.getVmTemplateByVmtGuid(template).name);
            List<DiskImageTemplate> disks = DbFacade.Instance.GetVmTemplateDisks(template);
            Assert.Equal(2, disks.Count);
            // Each template disk's domain is read from the image row found by its image_guid.
            Assert.All(disks, d => Assert.Equal(_stand.DataDomain, DbFacade.Instance.GetSnapshotById(d.image_guid).storage_id));
            // The template is removed again so it does not stay on the shared stand.
            RemoveTemplate(template);
        }

        private void RemoveTemplate(Guid template)
        {
            VdcReturnValueBase removed = _stand.Run(VdcActionType.RemoveVmTemplate, new VmTemplateParametersBase(template));
            Assert.True(removed.Succeeded, HostTests.Why(removed));
            for (int i = 0; i < 120 && DbFacade.Instance.getVmTemplateByVmtGuid(template) != null; i++)
            {
                System.Threading.Thread.Sleep(500);
            }
            Assert.Null(DbFacade.Instance.getVmTemplateByVmtGuid(template));
        }

        private Dictionary<VmTemplate, List<DiskImage>> Templates(Guid export)
        {
            return (Dictionary<VmTemplate, List<DiskImage>>)_stand.Query(VdcQueryType.GetTemplatesFromExportDomain, new GetAllFromExportDomainQueryParamenters(_stand.DataCentre, export) { GetAll = true });
        }

        /// <summary>
        /// This polls while the template is Locked, up to 120 × 500 ms = 60 s. It returns the last
        /// status read, which is still Locked on a timeout.
        /// </summary>
        private static VmTemplateStatus WaitForTemplate(Guid template)
        {
            VmTemplateStatus now = VmTemplateStatus.Locked;
            for (int i = 0; i < 120 && (now = DbFacade.Instance.getVmTemplateByVmtGuid(template).status) == VmTemplateStatus.Locked; i++)
            {
                System.Threading.Thread.Sleep(500);
            }
            return now;
        }
    }
}
