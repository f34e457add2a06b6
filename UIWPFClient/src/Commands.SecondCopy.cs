/*
 * Declares the application-wide New, Edit and Remove routed commands that views attach to buttons
 * and menu items. A RoutedCommand has no action of its own. Executing it raises routed CanExecute
 * and Executed events from the command target up the element tree, and the first CommandBinding
 * for that command found on the way runs the handler. When no binding is found, CanExecute is
 * false, so controls bound to the command are disabled.
 */
using System.Windows.Input;

using UIActionPanelModel=org.belraro.engine.ui.uicommon.models.ActionPanelModel;
using UICommonLoginModel=org.belraro.engine.ui.uicommon.models.LoginModel;
using UICommonModel=org.belraro.engine.ui.uicommon.models.CommonModel;
using UIDataCenterListModel=org.belraro.engine.ui.uicommon.models.datacenters.DataCenterListModel;
using UIDataCenterClusterListModel=org.belraro.engine.ui.uicommon.models.datacenters.DataCenterClusterListModel;
using UIDataCenterStorageListModel=org.belraro.engine.ui.uicommon.models.datacenters.DataCenterStorageListModel;
using UIDataCenterEventListModel=org.belraro.engine.ui.uicommon.models.datacenters.DataCenterEventListModel;
using UIDataCenterNetworkListModel=org.belraro.engine.ui.uicommon.models.datacenters.DataCenterNetworkListModel;
using UIClusterListModel=org.belraro.engine.ui.uicommon.models.clusters.ClusterListModel;
using UIClusterPolicyModel=org.belraro.engine.ui.uicommon.models.clusters.ClusterPolicyModel;
using UIClusterHostListModel=org.belraro.engine.ui.uicommon.models.clusters.ClusterHostListModel;
using UIClusterVmListModel=org.belraro.engine.ui.uicommon.models.clusters.ClusterVmListModel;
using UIClusterNetworkListModel=org.belraro.engine.ui.uicommon.models.clusters.ClusterNetworkListModel;
using UIHostListModel=org.belraro.engine.ui.uicommon.models.hosts.HostListModel;
using UIHostVmListModel=org.belraro.engine.ui.uicommon.models.hosts.HostVmListModel;
using UIHostEventListModel=org.belraro.engine.ui.uicommon.models.hosts.HostEventListModel;
using UIHostGeneralModel=org.belraro.engine.ui.uicommon.models.hosts.HostGeneralModel;
using UIHostInterfaceListModel=org.belraro.engine.ui.uicommon.models.hosts.HostInterfaceListModel;
using UIVmListModel=org.belraro.engine.ui.uicommon.models.vms.VmListModel;
using UIVmGeneralModel=org.belraro.engine.ui.uicommon.models.vms.VmGeneralModel;
using UIVmDiskListModel=org.belraro.engine.ui.uicommon.models.vms.VmDiskListModel;
using UIVmSnapshotListModel=org.belraro.engine.ui.uicommon.models.vms.VmSnapshotListModel;
using UIVmAppListModel=org.belraro.engine.ui.uicommon.models.vms.VmAppListModel;
using UIVmEventListModel=org.belraro.engine.ui.uicommon.models.vms.VmEventListModel;
using UIVmInterfaceListModel=org.belraro.engine.ui.uicommon.models.vms.VmInterfaceListModel;
using UITemplateListModel=org.belraro.engine.ui.uicommon.models.templates.TemplateListModel;
using UITemplateGeneralModel=org.belraro.engine.ui.uicommon.models.templates.TemplateGeneralModel;
using UITemplateDiskListModel=org.belraro.engine.ui.uicommon.models.templates.TemplateDiskListModel;
using UITemplateEventListModel=org.belraro.engine.ui.uicommon.models.templates.TemplateEventListModel;
using UITemplateVmListModel=org.belraro.engine.ui.uicommon.models.templates.TemplateVmListModel;
using UITemplateInterfaceListModel=org.belraro.engine.ui.uicommon.models.templates.TemplateInterfaceListModel;
using UITemplateStorageListModel=org.belraro.engine.ui.uicommon.models.templates.TemplateStorageListModel;
using UIUserListModel=org.belraro.engine.ui.uicommon.models.users.UserListModel;
using UIUserGeneralModel=org.belraro.engine.ui.uicommon.models.users.UserGeneralModel;
using UIUserPermissionListModel=org.belraro.engine.ui.uicommon.models.users.UserPermissionListModel;
using UIUserVmListModel=org.belraro.engine.ui.uicommon.models.users.UserVmListModel;
using UIUserEventListModel=org.belraro.engine.ui.uicommon.models.users.UserEventListModel;
using UIUserGroupListModel=org.belraro.engine.ui.uicommon.models.users.UserGroupListModel;
using UIUserEventNotifierListModel=org.belraro.engine.ui.uicommon.models.users.UserEventNotifierListModel;
using UIStorageListModel=org.belraro.engine.ui.uicommon.models.storage.StorageListModel;
using UIStorageEventListModel=org.belraro.engine.ui.uicommon.models.storage.StorageEventListModel;
using UIStorageGeneralModel=org.belraro.engine.ui.uicommon.models.storage.StorageGeneralModel;
using UIStorageVmListModel=org.belraro.engine.ui.uicommon.models.storage.StorageVmListModel;
using UIStorageTemplateListModel=org.belraro.engine.ui.uicommon.models.storage.StorageTemplateListModel;
using UIStorageDataCenterListModel=org.belraro.engine.ui.uicommon.models.storage.StorageDataCenterListModel;
using UIStorageIsoListModel=org.belraro.engine.ui.uicommon.models.storage.StorageIsoListModel;
using UIStorageModel=org.belraro.engine.ui.uicommon.models.storage.StorageModel;
using UINfsStorageModel=org.belraro.engine.ui.uicommon.models.storage.NfsStorageModel;
using UIFcpStorageModel=org.belraro.engine.ui.uicommon.models.storage.FcpStorageModel;
using UIIscsiStorageModel=org.belraro.engine.ui.uicommon.models.storage.IscsiStorageModel;
using UILocalStorageModel=org.belraro.engine.ui.uicommon.models.storage.LocalStorageModel;
using UIIscsiImportStorageModel=org.belraro.engine.ui.uicommon.models.storage.IscsiImportStorageModel;
using UIFcpImportStorageModel=org.belraro.engine.ui.uicommon.models.storage.FcpImportStorageModel;
using UIStorageBackupModel=org.belraro.engine.ui.uicommon.models.storage.VmBackupModel;
using UITemplateBackupModel=org.belraro.engine.ui.uicommon.models.storage.TemplateBackupModel;
using UIPoolListModel=org.belraro.engine.ui.uicommon.models.pools.PoolListModel;
using UIPoolGeneralModel=org.belraro.engine.ui.uicommon.models.pools.PoolGeneralModel;
using UIPoolVmListModel=org.belraro.engine.ui.uicommon.models.pools.PoolVmListModel;
using UIEventListModel=org.belraro.engine.ui.uicommon.models.events.EventListModel;
using UIMonitorModel=org.belraro.engine.ui.uicommon.models.monitor.MonitorModel;
using UIRoleListModel=org.belraro.engine.ui.uicommon.models.configure.roles_ui.RoleListModel;
using UIBookmarkListModel=org.belraro.engine.ui.uicommon.models.bookmarks.BookmarkListModel;
using UITagListModel=org.belraro.engine.ui.uicommon.models.tags.TagListModel;
using UISystemTreeModel=org.belraro.engine.ui.uicommon.models.SystemTreeModel;
using UIPermissionListModel=org.belraro.engine.ui.uicommon.models.configure.PermissionListModel;
using UIRolePermissionListModel=org.belraro.engine.ui.uicommon.models.configure.roles_ui.RolePermissionListModel;
using UISystemPermissionListModel=org.belraro.engine.ui.uicommon.models.configure.SystemPermissionListModel;
using UIHostHooksListModel=org.belraro.engine.ui.uicommon.models.hosts.HostHooksListModel;
using UIVmImportInterfaceListModel=org.belraro.engine.ui.uicommon.models.vms.VmImportInterfaceListModel;
using UIVmImportDiskListModel=org.belraro.engine.ui.uicommon.models.vms.VmImportDiskListModel;
using UITemplateImportDiskListModel=org.belraro.engine.ui.uicommon.models.templates.TemplateImportDiskListModel;
using UITemplateImportInterfaceListModel=org.belraro.engine.ui.uicommon.models.templates.TemplateImportInterfaceListModel;

namespace UI.WPFClient
{
    /// <summary>
    /// Only holds the commands; their handlers live in whichever element binds them, the way
    /// Calendar binds its month commands in its constructor.
    /// </summary>
    public static class Commands
    {

        /// <summary>
        /// The name and owner type only identify the command and attach no handler. So the same
        /// static instance must be used both where the command is raised and where it is bound.
        /// </summary>
        public static RoutedCommand NewCommand = new RoutedCommand("New", typeof(Commands));
        /// <summary>
        /// Edit and Remove follow the same pattern: each binding supplies the Executed handler and,
        /// optionally, a CanExecute handler. A binding with an Executed handler and no CanExecute
        /// handler leaves the command enabled.
        /// </summary>
        public static RoutedCommand EditCommand = new RoutedCommand("Edit", typeof(Commands));
        public static RoutedCommand RemoveCommand = new RoutedCommand("Remove", typeof(Commands));

    }
}
