/*
 * Drives the admin GUI's dialog models: sign-in, new bookmark, new tag, new host, adding a role to
 * a user, and detaching a user from a VM. Each test hands a job to the shared fixture's Run, which
 * executes it inside the local-mode domain. The job resolves a list model from a fresh container,
 * opens its dialog, and presses the default command. It then checks both the dialog state
 * (list.Window) and the rows the backend wrote, read back through DbFacade. Rows a test inserts
 * directly are removed in finally blocks, so a failing assertion leaves nothing behind.
 */
using System;
using System.Linq;
using UI.Common;
using Unity;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcUtils;
using Xunit;

namespace Tests.UICommon
{
    /// <summary>
    /// The sign-in screen and the dialogs' commands through the models as the admin GUI makes them,
    /// over the frontend in local mode and the backend against the database.
    /// </summary>
    [Collection("UICommonLocalFrontend")]
    public class DialogActionTests
    {
        /// <summary>
        /// Shared by every test in the collection; jobs given to its Run execute in the other
        /// domain, and their exceptions come back here as failure text.
        /// </summary>
        private readonly LocalFrontendSession _session;

        public DialogActionTests(LocalFrontendSession session)
        {
            _session = session;
        }

        /// <summary>
        /// Stands for the dialog's OK button: WindowDecorator picks which of the window's commands
        /// counts as the default.
        /// </summary>
        private static void PressOk(Model window)
        {
            WindowDecorator.GetDefaultCommand(window).Execute();
        }

        /// <summary>
        /// The licence stays in force: with no licence file the backend refuses every sign-in, so
        /// the login screen stays, raises no LoggedIn and clears the password. The screen is shown
        /// before anyone is signed in, so the session's user is taken out for the test.
        /// </summary>
        [Fact]
        public void SignInIsRefusedWithoutALicence()
        {
            _session.Run(() =>
            {
                // The session user is saved and cleared so the login screen starts unsigned;
                // finally puts it back so later jobs in this domain still run as the super user.
                object user = SessionContainer.Instance.GetData("VdcUser");
                SessionContainer.Instance.SetData("VdcUser", null);
                try
                {
                    SignInIsRefused();
                }
                finally
                {
                    SessionContainer.Instance.SetData("VdcUser", user);
                }
            });
        }

        private static void SignInIsRefused()
        {
            // A new container per call, so the login model shares no instance with other tests'
            // models.
            var login = LocalFrontendSession.NewContainer().Resolve<LoginModel>();
            bool loggedIn = false;
            login.LoggedIn += (s, e) => loggedIn = true;
            // The command is allowed before any field is filled, so the refusal checked below
            // comes from the backend, not from the command's own guard.
            Assert.True(login.LoginCommand.IsExecutionAllowed);
            login.Domain.Value = "vdc.local";
            login.UserName.Value = "admin";
            login.Password.Value = "secret";

            login.LoginCommand.Execute();

            Assert.False(loggedIn);
            // A refused sign-in empties the password field while the other fields keep their
            // values.
            Assert.Equal(string.Empty, login.Password.Value);
            // ERROR_LICENSE_NO_LICENSE, as the frontend's error translator words it
            Assert.Contains(LocalFrontendSession.Reported, m => m.StartsWith("action refused") && m.Replace('_', ' ').ToLowerInvariant().Contains("license no license"));
        }

        [Fact]
        public void NewBookmarkRefusesAnEmptyNameThenSavesThroughTheBackend()
        {
            _session.Run(() =>
            {
                var list = LocalFrontendSession.NewContainer().Resolve<BookmarkListModel>();
                // The list's current search string becomes the bookmark's value, which is checked
                // against the saved row below.
                list.SearchString = "Vms: status = up";
                list.NewCommand.Execute();
                var window = (BookmarkModel)list.Window;

                // OK with no name typed keeps the same window open, so the empty name never
                // reaches the backend.
                PressOk(window);
                Assert.Same(window, list.Window);

                // Name appends eight hex digits of a new Guid, e.g. "uibm-1a2b3c4d", so repeated
                // runs against the same database do not collide.
                string name = LocalFrontendSession.Name("uibm");
                window.Name.Value = name;
                PressOk(window);

                bookmarks saved = DbFacade.Instance.GetBookmarkByName(name);
                Assert.NotNull(saved);
                // The row is removed before the remaining asserts, so a failure there does not
                // leave the bookmark in the database.
                DbFacade.Instance.RemoveBookmark(saved.bookmark_id);
                Assert.Null(list.Window);
                Assert.Equal("Vms: status = up", saved.bookmark_value);
            });
        }

        [Fact]
        public void NewTagRefusesAnEmptyNameThenAddsAChildOfTheSelectedTag()
        {
            _session.Run(() =>
            {
                var list = LocalFrontendSession.NewContainer().Resolve<TagListModel>();
                // The tag selected when the list opens; the new tag must be saved as its child, as
                // the parent_id check shows.
                TagModel root = list.SelectedItem;
                list.NewCommand.Execute();
                var window = (TagModel)list.Window;

                PressOk(window);
                Assert.Same(window, list.Window);

                string name = LocalFrontendSession.Name("uitag");
                window.Name.Value = name;
                window.Description.Value = "ui";
                PressOk(window);

                tags saved = DbFacade.Instance.GetTagByTagName(name);
                Assert.NotNull(saved);
                // Removed before asserting, as with the bookmark above.
                DbFacade.Instance.RemoveTag(saved.tag_id);
                Assert.Null(list.Window);
                Assert.Equal(root.Id, saved.parent_id);
            });
        }

        /// <summary>
        /// The new host dialog refuses an empty name itself; an address another host has passes the
        /// dialog, and the backend's AddVds refuses it (no host machine is needed for that path: a
        /// host that is added for real is installed and driven through its agent).
        /// </summary>
        [Fact]
        public void NewHostRefusesAnEmptyNameAndTheBackendRefusesAnAddressInUse()
        {
            _session.Run(() =>
            {
                // The cluster and the existing host are written straight to the database, with no
                // backend action and no agent; only their rows are needed.
                VDSGroup cluster = new VDSGroup { name = LocalFrontendSession.Name("uicl"), compatibility_version = new Version(2, 2), high_utilization = 75, max_vds_memory_over_commit = 100 };
                DbFacade.Instance.AddVDSGroups(cluster);
                VdsStatic existing = new VdsStatic { vds_name = cluster.name, host_name = cluster.name + ".vdc.local", ManagmentIp = "127.0.0.1", port = 54321, vds_group_id = cluster.ID, vds_type = VDSType.VDS };
                DbFacade.Instance.AddVdsStatic(existing);
                try
                {
                    var list = LocalFrontendSession.NewContainer().Resolve<HostListModel>();
                    list.NewCommand.Execute();
                    var window = (HostModel)list.Window;
                    // Options is untyped, so it is cast to pick the cluster just inserted by its
                    // ID.
                    window.Cluster.Value = ((System.Collections.Generic.IEnumerable<VDSGroup>)window.Cluster.Options).Single(c => c.ID == cluster.ID);
                    // The address of the host inserted above, which the backend must refuse as
                    // already in use.
                    window.Host.Value = existing.host_name;
                    window.RootPassword.Value = "secret";

                    PressOk(window);
                    // With no name, the dialog marks Name invalid and opens no confirmation, so
                    // nothing is sent to the backend.
                    Assert.False(window.Name.IsValueValid);
                    Assert.Null(list.ConfirmWindow);

                    window.Name.Value = LocalFrontendSession.Name("uihost");
                    PressOk(window);
                    PressOk(list.ConfirmWindow); // no power management: the dialog asks first

                    // After the backend refuses, the dialog stays open, a refusal is reported, and
                    // no host row exists under the new name.
                    Assert.Same(window, list.Window);
                    Assert.Contains(LocalFrontendSession.Reported, m => m.Contains("action refused"));
                    Assert.Null(DbFacade.Instance.GetVdsStaticByName((string)window.Name.Value));
                }
                finally
                {
                    // The host row goes before its cluster, since the host refers to the cluster
                    // through vds_group_id.
                    DbFacade.Instance.RemoveVdsStatic(existing.vds_id);
                    DbFacade.Instance.RemoveVDSGroups(cluster.ID);
                }
            });
        }

        /// <summary>
        /// A user's roles tab: the add-role dialog refuses no role, then AddPermission gives the
        /// user the role and the tab lists it.
        /// </summary>
        [Fact]
        public void NewUserPermissionRefusesNoRoleThenGivesTheRole()
        {
            _session.Run(() =>
            {
                // Empty groups and role fill the user row's columns; name is set from the username
                // afterwards.
                var user = new DbUser { user_id = Guid.NewGuid(), username = LocalFrontendSession.Name("uius"), domain = "vdc.local", groups = "", role = "" };
                user.name = user.username;
                DbFacade.Instance.AddDbUser(user);
                try
                {
                    var list = LocalFrontendSession.NewContainer().Resolve<UserPermissionListModel>();
                    list.Entity = user;
                    list.AddCommand.Execute();
                    var window = (UserPermissionModel)list.Window;
                    // The dialog preselects a role; it is kept so it can be chosen again after the
                    // empty-role attempt.
                    roles role = (roles)window.Role.Value;
                    Assert.NotNull(role);

                    // Clearing the role must keep the dialog open, exactly as an empty name does
                    // in the other dialogs.
                    window.Role.Value = null;
                    PressOk(window);
                    Assert.Same(window, list.Window);

                    window.Role.Value = role;
                    PressOk(window);

                    Assert.Null(list.Window);
                    // In this tab each item's Role.Value holds the role's name as a string, so it
                    // is compared with role.name.
                    Assert.Contains(list.Items.Cast<UserPermissionModel>(), p => (string)p.Role.Value == role.name);
                }
                finally
                {
                    // Every permission given to the user is removed first, then the user row
                    // itself.
                    foreach (permissions permission in DbFacade.Instance.GetPermissionsByAdElementId(user.user_id))
                    {
                        DbFacade.Instance.RemovePermission(permission.id);
                    }
                    DbFacade.Instance.RemoveDbUser(user.user_id);
                }
            });
        }

        /// <summary>
        /// A VM's users tab: a user attached to the VM (the VM on the user's tag) is detached from
        /// it after the confirmation.
        /// </summary>
        [Fact]
        public void VmUserDetachTakesTheUserOffTheVm()
        {
            _session.Run(() =>
            {
                VDSGroup cluster = new VDSGroup { name = LocalFrontendSession.Name("uicl"), compatibility_version = new Version(2, 2), high_utilization = 75, max_vds_memory_over_commit = 100 };
                DbFacade.Instance.AddVDSGroups(cluster);
                Guid vmId = Guid.NewGuid();
                // The VM needs its static, dynamic and statistics rows; all three are removed
                // again in finally.
                DbFacade.Instance.AddVmStatic(new VmStatic { vm_guid = vmId, vm_name = cluster.name, vds_group_id = cluster.ID, vmt_guid = Guid.Empty, mem_size_mb = 256, num_of_monitors = 1, num_of_sockets = 1, cpu_per_socket = 1, creation_date = DateTime.Now, vm_type = VmType.Server });
                DbFacade.Instance.AddVmDynamic(new VmDynamic { vm_guid = vmId, status = VMStatus.Down });
                DbFacade.Instance.AddVmStatistics(new VmStatistics { vm_guid = vmId });
                var user = new DbUser { user_id = Guid.NewGuid(), username = LocalFrontendSession.Name("uius"), domain = "vdc.local", groups = "", role = "" };
                user.name = user.username;
                DbFacade.Instance.AddDbUser(user);
                // The tag is named after the user's username and is read back by that name to
                // learn its generated id.
                DbFacade.Instance.AddTag(new tags("ui", -1, false, 0, user.username));
                tags tag = DbFacade.Instance.GetTagByTagName(user.username);
                // The user and the VM share one tag; that shared tag is how the tab sees the user
                // as attached to the VM.
                DbFacade.Instance.AttachUserToTag(new tags_user_map(tag.tag_id, user.user_id));
                DbFacade.Instance.AttachVmToTag(new tags_vm_map(tag.tag_id, vmId));
                try
                {
                    var list = LocalFrontendSession.NewContainer().Resolve<VmUserListModel>();
                    list.Entity = DbFacade.Instance.GetvmsBy_vm_guid(vmId);
                    // Only the test user is selected, and the count check guards against it
                    // missing from the tab's items.
                    list.SelectedItems = list.Items.Cast<DbUser>().Where(u => u.user_id == user.user_id).ToList();
                    Assert.Equal(1, list.SelectedItems.Count);
                    list.DetachCommand.Execute();
                    // Detach opens a confirmation window; pressing its default command sends the
                    // detach.
                    PressOk(list.Window);

                    // WaitUntil polls every 500 ms, 120 times, giving up after one minute. The
                    // frontend's reports are put into the failure message.
                    Assert.True(UpDataCentre.WaitUntil(() => DbFacade.Instance.GetTagVmByTagIdAndByvmId(tag.tag_id, vmId) == null),
                        "the user is still on the VM; frontend reported: " + string.Join("; ", LocalFrontendSession.Reported));
                }
                finally
                {
                    // The teardown runs in reverse order of creation: tag links first, then the
                    // tag and user, then the VM's rows, then the cluster.
                    DbFacade.Instance.DetachVmFromTag(tag.tag_id, vmId);
                    DbFacade.Instance.DetachUserFromTag(tag.tag_id, user.user_id);
                    DbFacade.Instance.RemoveTag(tag.tag_id);
                    DbFacade.Instance.RemoveDbUser(user.user_id);
                    DbFacade.Instance.RemoveVmStatistics(vmId);
                    DbFacade.Instance.RemoveVmDynamic(vmId);
                    DbFacade.Instance.RemoveVmStatic(vmId);
                    DbFacade.Instance.RemoveVDSGroups(cluster.ID);
                }
            });
        }
    }
}
