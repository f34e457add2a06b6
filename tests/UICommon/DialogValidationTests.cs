using System.Linq;
using UI.Common;
using Unity;
using Xunit;

namespace Tests.UICommon
{
    // The dialogs' validation rules, through the models as the admin GUI makes them: resolved from a
    // Unity container set up as the client's Shell sets it up (a Configurator instance; the consoles
    // and views are WPF's and not needed here). None of these paths reaches the backend.
    public class DialogValidationTests
    {
        /// <summary>
        /// Each test gets a new container, so no dialog state carries over. Every model resolved
        /// from it shares the one registered Configurator.
        /// </summary>
        private static IUnityContainer NewContainer()
        {
            var container = new UnityContainer();
            container.RegisterInstance<Configurator>(new Configurator());
            return container;
        }

        /// <summary>
        /// This is the command the dialog's OK button runs.
        /// </summary>
        private static void PressOk(Model window)
        {
            WindowDecorator.GetDefaultCommand(window).Execute();
        }

        [Fact]
        public void NewLogicalNetworkWithEmptyNameIsRefusedAndStaysOpen()
        {
            var list = NewContainer().Resolve<DataCenterNetworkListModel>();
            list.NewCommand.Execute();
            // The New command puts the dialog in list.Window, and the cast expects a NetworkModel
            // there.
            var window = (NetworkModel)list.Window;

            PressOk(window);

            Assert.False(window.Name.IsValueValid);
            // A refused OK leaves the same dialog object in place and open.
            Assert.Same(window, list.Window);
            Assert.True(WindowDecorator.GetIsOpen(window));
        }

        [Fact]
        public void LogicalNetworkVlanTagOutsideRangeIsRefused()
        {
            var list = NewContainer().Resolve<DataCenterNetworkListModel>();
            list.NewCommand.Execute();
            var window = (NetworkModel)list.Window;
            window.Name.Value = "vlan10";
            window.HasVLanTag = true;
            // The name is valid, so the refusal comes from the tag alone.
            window.VLanTag.Value = "4096";

            PressOk(window);

            Assert.True(window.Name.IsValueValid);
            Assert.False(window.VLanTag.IsValueValid);
            Assert.Same(window, list.Window);
        }

        [Fact]
        public void BookmarkWithEmptyNameIsRefused()
        {
            var model = NewContainer().Resolve<BookmarkModel>();
            // A valid search string leaves the empty name as the only fault.
            model.SearchString.Value = "Vms: status=up";

            Assert.False(model.Validate());
            Assert.False(model.Name.IsValueValid);
            Assert.True(model.SearchString.IsValueValid);
        }

        [Fact]
        public void TagNameEmptyOrWithSpacesIsRefused()
        {
            var model = NewContainer().Resolve<TagModel>();
            // A new tag starts with an empty name.
            Assert.False(model.Validate());

            model.Name.Value = "two words";
            Assert.False(model.Validate());

            model.Name.Value = "production";
            Assert.True(model.Validate());
        }

        [Fact]
        public void HostAddressMustBeAnAddressOrAHostName()
        {
            var model = NewContainer().Resolve<HostModel>();
            model.Name.Value = "host1";
            model.Port.Value = "54321";
            // The other fields are filled so that only the address decides Host's validity.
            // Validate's result is ignored, because only the per-field flags are checked.
            model.SubnetMask.Value = "255.255.255.0";

            // 300 is out of range for an IPv4 octet.
            model.Host.Value = "300.1.1.1";
            model.Validate();
            Assert.False(model.Host.IsValueValid);

            model.Host.Value = "host1.example.com";
            model.Validate();
            Assert.True(model.Host.IsValueValid);
            Assert.True(model.Name.IsValueValid);
        }

        [Fact]
        public void HostWithEmptyNameIsRefused()
        {
            var model = NewContainer().Resolve<HostModel>();
            model.Host.Value = "127.0.0.1";

            Assert.False(model.Validate());
            Assert.False(model.Name.IsValueValid);
        }

        [Fact]
        public void RoleWithEmptyNameIsRefused()
        {
            var model = NewContainer().Resolve<RoleModel>();

            Assert.False(model.Validate());
            Assert.False(model.Name.IsValueValid);
        }

        [Fact]
        public void NfsStoragePathMustBeHostColonPath()
        {
            var model = NewContainer().Resolve<NfsStorageModel>();

            // The path has no host part before the colon.
            model.Path.Value = "/exports/data";
            Assert.False(model.Validate());

            model.Path.Value = "127.0.0.1:/exports/data";
            Assert.True(model.Validate());
        }

        [Fact]
        public void UserPermissionWithoutRoleIsRefused()
        {
            var model = NewContainer().Resolve<UserPermissionModel>();

            Assert.False(model.Validate());
            Assert.False(model.Role.IsValueValid);
        }

        [Fact]
        public void BondWithoutBondNameIsRefused()
        {
            var model = NewContainer().Resolve<HostBondInterfaceModel>();
            // Network and boot protocol are set, so the missing bond is the only fault.
            model.Network.Value = new global::VdcDAL.network { name = "rhevm" };
            model.BootProtocol = global::VdcDAL.NetworkBootProtocol.Dhcp;

            Assert.False(model.Validate());
            Assert.False(model.Bond.IsValueValid);
            Assert.True(model.Network.IsValueValid);
        }

        /// <summary>
        /// The VM dialog's name: never empty, at most 15 letters, digits, '-' or '_' for a Windows
        /// guest, up to 64 word characters or '-' for another, no blanks.
        /// </summary>
        [Fact]
        public void VmNameRulesFollowTheGuestSystem()
        {
            var model = NewContainer().Resolve<VmModel>();
            model.OSType.Value = global::VdcDAL.VmOsType.WindowsXP;
            // 17 characters: over the Windows limit of 15, but within the 64 allowed for other
            // guests.
            model.Name.Value = "server-0123456789";
            model.Validate();
            Assert.False(model.Name.IsValueValid);
            // An invalid name also marks the whole general tab invalid.
            Assert.False(model.IsGeneralTabValid);

            // Only the guest system changes here; the same name now passes.
            model.OSType.Value = global::VdcDAL.VmOsType.OtherLinux;
            model.Validate();
            Assert.True(model.Name.IsValueValid);

            model.Name.Value = "two words";
            model.Validate();
            Assert.False(model.Name.IsValueValid);
        }

        [Fact]
        public void VmDialogOsListNamesEveryOfferedSystemInOrder()
        {
            // The OS list is read straight from DataProvider, with no container involved.
            var osList = DataProvider.GetOSList();

            Assert.Equal(global::VdcDAL.VmOsType.Unassigned, osList.Keys.First());
            Assert.Equal("Windows 7 x64", osList[global::VdcDAL.VmOsType.Windows7x64]);
            Assert.DoesNotContain(osList.Values, string.IsNullOrEmpty);
        }
    }
}
