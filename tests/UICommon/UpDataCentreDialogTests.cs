/*
 * Each test runs in the shared session's Run, resolves a list model from a fresh container and
 * executes one of its commands, which leaves the dialog model in list.Window. The test fills the
 * fields, presses OK once with the name unset and once with a generated name, and reads the result
 * back through Search or the database. Whatever a test creates is kept in a local that starts as
 * null or Guid.Empty and is removed in a finally block, so a failed assertion still cleans up.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UI.Common;
using Unity;
using VdcCommon.VdcAction;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcFrontend;
using Xunit;

namespace Tests.UICommon
{
    /// <summary>
    /// The main dialogs that need an Up data centre (UpDataCentre: a host Up as SPM, an active data
    /// domain), driven as the GUI drives them: the list's command opens the dialog, its fields are
    /// filled, OK with an empty name is refused and the dialog stays, OK with a name runs the action,
    /// and the tab's search reads the new item back. What a test adds it removes.
    /// </summary>
    [Collection("UICommonLocalFrontend")]
    public class UpDataCentreDialogTests
    {
        /// <summary>
        /// Supplied by xUnit through the "UICommonLocalFrontend" collection, so every class in that
        /// collection shares it and xUnit runs their tests one at a time.
        /// </summary>
        private readonly LocalFrontendSession _session;

        public UpDataCentreDialogTests(LocalFrontendSession session)
        {
            _session = session;
        }

        /// <summary>
        /// Runs the command the WindowDecorator reports as the window's default, as the OK button
        /// would. A refused OK leaves the same model in list.Window, which the empty-name checks
        /// rely on.
        /// </summary>
        private static void PressOk(Model window)
        {
            WindowDecorator.GetDefaultCommand(window).Execute();
        }

        /// <summary>
        /// Resolves a list model from a new container, so the read-back goes through a search
        /// rather than through the list that opened the dialog. The string uses the search syntax
        /// "Type: name = value". Callers read Items straight after Execute, so they rely on the
        /// search having filled them by the time it returns.
        /// </summary>
        private static T Search<T>(string searchString) where T : SearchableListModel
        {
            T list = LocalFrontendSession.NewContainer().Resolve<T>();
            list.SearchString = searchString;
            list.SearchCommand.Execute();
            return list;
        }

        /// <summary>The dialog's data centre and cluster set to the stand's (other Up data centres may be listed).</summary>
        private static void ChooseStand(VmModel window, UpDataCentre stand)
        {
            // Matched by id, not by reference. Single fails the test if the stand's data centre or
            // cluster is missing from the options or listed twice. The data centre is set first,
            // then the cluster is picked from the options the dialog offers at that point.
            window.DataCenter.Value = window.DataCenter.Options.Cast<storage_pool>().Single(d => d.id == stand.DataCentre.id);
            window.Cluster.Value = window.Cluster.Options.Cast<VDSGroup>().Single(c => c.ID == stand.Cluster.ID);
        }

        [Fact]
        public void NewNfsStorageRefusesAnEmptyNameThenAddsTheDomain()
        {
            _session.Run(() =>
            {
                UpDataCentre stand = UpDataCentre.Get();
                var list = LocalFrontendSession.NewContainer().Resolve<StorageListModel>();
                list.NewDomainCommand.Execute();
                var window = (StorageModel)list.Window;
                window.Host.Value = window.Host.Options.Cast<VDS>().Single(h => h.vds_id == stand.Host);
                // Choosing the ISO domain type must leave an NFS storage model selected, or the
                // cast below throws. The export path is made unique per run through
                // LocalFrontendSession.Name.
                window.DomainType.SelectedItem = window.DomainType.Items.Cast<EntityModel>().Single(t => (StorageDomainType)t.Entity == StorageDomainType.ISO);
                ((NfsStorageModel)window.SelectedItem).Path.Value = "127.0.0.1:/exports/" + LocalFrontendSession.Name("uinew");

                // The first OK is pressed with the name unset: the name field is marked invalid
                // and the same dialog is still list.Window.
                PressOk(window);
                Assert.False(window.Name.IsValueValid);
                Assert.Same(window, list.Window);

                string name = LocalFrontendSession.Name("uisd");
                window.Name.Value = name;
                PressOk(window);
                Assert.Null(list.Window);

                // Assert.Single checks that the search found exactly one domain with the new name
                // and returns it. The cleanup below needs its id and its storage connection.
                storage_domains added = Assert.Single(Search<StorageListModel>("Storage: name = " + name).Items.Cast<storage_domains>());
                try
                {
                    Assert.Equal(StorageDomainType.ISO, added.storage_domain_type);
                    Assert.Equal(StorageDomainSharedStatus.Unattached, added.storage_domain_shared_status);
                }
                finally
                {
                    // Removed through the backend on the stand's host, with formatting. If the
                    // action gives no result or fails, the row is deleted straight from the
                    // database so the domain does not outlive the test.
                    var removed = Frontend.RunAction(VdcActionType.RemoveStorageDomain, new RemoveStorageDomainParameters(added.id) { VdsId = stand.Host, DoFormat = true });
                    if (removed == null || !removed.Succeeded)
                    {
                        DbFacade.Instance.RemoveStorageDomain(added.id);
                    }
                    // the dialog disconnects the host from the path but keeps the connection's row
                    DbFacade.Instance.RemoveStorageServerConnection(added.storage);
                }
            });
        }

        /// <summary>
        /// The Edit Management Network dialog's interfaces (as HostInterfaceListModel asks for them)
        /// for a VLAN whose NIC (eth7) is not among the host's interfaces: no parent, so none preselected.
        /// </summary>
        [Fact]
        public void EditNetworkOnAVlanOfANicTheHostDoesNotListPreselectsNoInterface()
        {
            _session.Run(() =>
            {
                UpDataCentre stand = UpDataCentre.Get();
                interface_dynamic vlan = new interface_dynamic { id = Guid.NewGuid(), name = "eth7.100", vlan_id = 100, vds_id = stand.Host };
                DbFacade.Instance.addVdsInterface(vlan);
                try
                {
                    // Read back through getInterfacesByVdsId, so the provider gets the Interface
                    // object from the host's list. Single fails if the name matches zero rows or
                    // several.
                    Interface nic = DbFacade.Instance.getInterfacesByVdsId(stand.Host).Single(i => i.name == vlan.name);
                    string defaultInterfaceName;
                    // The second argument is passed as null. defaultInterfaceName comes back
                    // through the out parameter.
                    IEnumerable<Interface> options = DataProvider.GetInterfaceOptionsForEditNetwork(nic, null, stand.Host, out defaultInterfaceName);
                    Assert.Contains(options, i => i.name == "eth1");
                    Assert.Null(defaultInterfaceName);
                }
                finally
                {
                    DbFacade.Instance.RemoveVdsInterfaceById(vlan.id);
                }
            });
        }

        [Fact]
        public void NewServerVmFromBlankRefusesAnEmptyNameThenAddsTheVm()
        {
            _session.Run(() =>
            {
                UpDataCentre stand = UpDataCentre.Get();
                var list = LocalFrontendSession.NewContainer().Resolve<VmListModel>();
                list.NewServerCommand.Execute();
                var window = (VmModel)list.Window;
                ChooseStand(window, stand);
                // The dialog opens with the template whose id is Guid.Empty preselected, the blank
                // one the test name refers to.
                Assert.Equal(Guid.Empty, window.Template.ValueAs<VmTemplate>().vmt_guid);
                window.OSType.Value = VmOsType.OtherLinux;

                PressOk(window);
                Assert.False(window.Name.IsValueValid);
                Assert.Same(window, list.Window);

                string name = LocalFrontendSession.Name("uivm");
                window.Name.Value = name;
                PressOk(window);
                Assert.IsType<VmGuideModel>(list.Window); // the new machine's guide follows

                VM added = Assert.Single(Search<VmListModel>("Vms: name = " + name).Items.Cast<VM>());
                try
                {
                    Assert.Equal(stand.Cluster.ID, added.vds_group_id);
                    Assert.Equal(VmOsType.OtherLinux, added.vm_os);
                    Assert.Equal(VmType.Server, added.vm_type);
                }
                finally
                {
                    UpDataCentre.RemoveVm(added.vm_guid);
                }
            });
        }

        [Fact]
        public void NewTemplateOfAVmRefusesAnEmptyNameThenAddsTheTemplate()
        {
            _session.Run(() =>
            {
                UpDataCentre stand = UpDataCentre.Get();
                Guid vm = stand.AddVmWithDisk(LocalFrontendSession.Name("uivm"));
                // Guid.Empty means not created yet. The finally block removes only what has a real
                // id, so a failure half-way does not try to remove what never existed.
                Guid template = Guid.Empty;
                Guid fromTemplate = Guid.Empty;
                try
                {
                    var list = Search<VmListModel>("Vms: name = " + DbFacade.Instance.GetVmStaticById(vm).vm_name);
                    list.SelectedItem = list.Items.Cast<VM>().Single();
                    list.SelectedItems = new List<VM> { (VM)list.SelectedItem }; // as the list view selects
                    list.NewTemplateCommand.Execute();
                    var window = (VmModel)list.Window;

                    PressOk(window);
                    Assert.False(window.Name.IsValueValid);
                    Assert.Same(window, list.Window);

                    string name = LocalFrontendSession.Name("uitp");
                    window.Name.Value = name;
                    PressOk(window);
                    Assert.Null(list.Window);

                    // WaitForTemplate looks the template up by name and gives its id, which the
                    // cleanup needs even if later checks fail.
                    template = UpDataCentre.WaitForTemplate(name);
                    VmTemplate added = Assert.Single(Search<TemplateListModel>("Template: name = " + name).Items.Cast<VmTemplate>());
                    Assert.Equal(stand.Cluster.ID, added.vds_group_id);
                    Assert.Single(DbFacade.Instance.GetVmTemplateDisks(template));

                    // a new server from the template, its provisioning left as the dialog offers it
                    var vms = LocalFrontendSession.NewContainer().Resolve<VmListModel>();
                    vms.NewServerCommand.Execute();
                    var vmWindow = (VmModel)vms.Window;
                    ChooseStand(vmWindow, stand);
                    // The new template is chosen by its id among the template options, so an
                    // earlier template of the stand cannot be picked instead.
                    vmWindow.Template.Value = vmWindow.Template.Options.Cast<VmTemplate>().Single(t => t.vmt_guid == template);
                    vmWindow.Name.Value = LocalFrontendSession.Name("uivm");
                    PressOk(vmWindow);
                    Assert.IsType<VmGuideModel>(vms.Window);
                    fromTemplate = Assert.Single(Search<VmListModel>("Vms: name = " + vmWindow.Name.Value).Items.Cast<VM>()).vm_guid;
                }
                finally
                {
                    // Removal runs in reverse order of creation: first the VM made from the
                    // template, then the template, then the source VM.
                    if (fromTemplate != Guid.Empty)
                    {
                        UpDataCentre.RemoveVm(fromTemplate);
                    }
                    if (template != Guid.Empty)
                    {
                        UpDataCentre.RemoveTemplate(template);
                    }
                    UpDataCentre.RemoveVm(vm);
                }
            });
        }

        [Fact]
        public void NewPoolFromATemplateRefusesAnEmptyNameThenAddsThePool()
        {
            _session.Run(() =>
            {
                UpDataCentre stand = UpDataCentre.Get();
                Guid vm = stand.AddVmWithDisk(LocalFrontendSession.Name("uivm"));
                Guid template = Guid.Empty;
                // Null until the pool is found in the database. The cleanup touches the pool's
                // desktops only when it is set.
                vm_pools added = null;
                try
                {
                    template = stand.AddTemplate(vm, LocalFrontendSession.Name("uitp"));
                    var list = LocalFrontendSession.NewContainer().Resolve<PoolListModel>();
                    list.NewCommand.Execute();
                    var window = (PoolModel)list.Window;
                    ChooseStand(window, stand);
                    window.Template.Value = window.Template.Options.Cast<VmTemplate>().Single(t => t.vmt_guid == template);
                    // Once the stand and template are chosen, the dialog has preselected the
                    // stand's data domain as the pool's storage.
                    Assert.Equal(stand.DataDomain, window.StorageDomain.ValueAs<storage_domains>().id);

                    PressOk(window);
                    Assert.False(window.Name.IsValueValid);
                    Assert.Same(window, list.Window);

                    string name = LocalFrontendSession.Name("uipl").Replace("-", "");
                    window.Name.Value = name;
                    PressOk(window);
                    Assert.Null(list.Window);

                    // the frontend runs the action in the background (RunMultipleActions)
                    UpDataCentre.WaitUntil(() => (added = DbFacade.Instance.GetVmPoolByVmPoolName(name)) != null);
                    Assert.True(added != null, "no pool; frontend reported: " + string.Join("; ", LocalFrontendSession.Reported));
                    Assert.Equal(stand.Cluster.ID, added.vds_group_id);
                    // with its one desktop, made from the template
                    Assert.True(UpDataCentre.WaitUntil(() => DbFacade.Instance.GetVmPoolsMapByVmPoolId(added.vm_pool_id).Count == 1), "the pool has no desktop");
                    // The desktop is read through the pool map and then its VM's static row, whose
                    // vmt_guid must be the template's id.
                    Assert.Equal(template, DbFacade.Instance.GetVmStaticById(DbFacade.Instance.GetVmPoolsMapByVmPoolId(added.vm_pool_id)[0].vm_guid).vmt_guid);
                }
                finally
                {
                    if (added != null)
                    {
                        // a pool's desktops leave the pool before they can be removed, and the pool once empty
                        foreach (vm_pool_map map in DbFacade.Instance.GetVmPoolsMapByVmPoolId(added.vm_pool_id))
                        {
                            Frontend.RunAction(VdcActionType.RemoveVmFromPool, new RemoveVmFromPoolParameters(map.vm_guid));
                            UpDataCentre.RemoveVm(map.vm_guid);
                        }
                        // If the RemoveVmPool action leaves the pool row behind, the row is
                        // deleted straight from the database.
                        Frontend.RunAction(VdcActionType.RemoveVmPool, new VmPoolParametersBase(added.vm_pool_id));
                        if (DbFacade.Instance.GetVmPoolByVmPoolId(added.vm_pool_id) != null)
                        {
                            DbFacade.Instance.RemoveVmPool(added.vm_pool_id);
                        }
                    }
                    if (template != Guid.Empty)
                    {
                        UpDataCentre.RemoveTemplate(template);
                    }
                    UpDataCentre.RemoveVm(vm);
                }
            });
        }
    }
}
