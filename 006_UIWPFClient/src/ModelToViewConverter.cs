using System;

using System.Windows.Data;
using System.Globalization;

using UICommon = org.belraro.engine.ui.uicommon.Extensions;

using org.belraro.engine.ui.uicommon;
using UIActionPanelModel=org.belraro.engine.ui.uicommon.models.ActionPanelModel;
using UIClusterHostListModel=org.belraro.engine.ui.uicommon.models.clusters.ClusterHostListModel;
using UIClusterListModel=org.belraro.engine.ui.uicommon.models.clusters.ClusterListModel;
using UIClusterNetworkListModel=org.belraro.engine.ui.uicommon.models.clusters.ClusterNetworkListModel;
using UIClusterPolicyModel=org.belraro.engine.ui.uicommon.models.clusters.ClusterPolicyModel;
using UIClusterVmListModel=org.belraro.engine.ui.uicommon.models.clusters.ClusterVmListModel;
using UIDataCenterClusterListModel=org.belraro.engine.ui.uicommon.models.datacenters.DataCenterClusterListModel;
using UIDataCenterEventListModel=org.belraro.engine.ui.uicommon.models.datacenters.DataCenterEventListModel;
using UIDataCenterListModel=org.belraro.engine.ui.uicommon.models.datacenters.DataCenterListModel;
using UIDataCenterNetworkListModel=org.belraro.engine.ui.uicommon.models.datacenters.DataCenterNetworkListModel;
using UIDataCenterStorageListModel=org.belraro.engine.ui.uicommon.models.datacenters.DataCenterStorageListModel;
using UIEventListModel=org.belraro.engine.ui.uicommon.models.events.EventListModel;
using UIHostEventListModel=org.belraro.engine.ui.uicommon.models.hosts.HostEventListModel;
using UIHostGeneralModel=org.belraro.engine.ui.uicommon.models.hosts.HostGeneralModel;
using UIHostInterfaceListModel=org.belraro.engine.ui.uicommon.models.hosts.HostInterfaceListModel;
using UIHostListModel=org.belraro.engine.ui.uicommon.models.hosts.HostListModel;
using UIHostVmListModel=org.belraro.engine.ui.uicommon.models.hosts.HostVmListModel;
using UILoginModel=org.belraro.engine.ui.uicommon.models.LoginModel;
using UICommonModel=org.belraro.engine.ui.uicommon.models.CommonModel;
using UIMonitorModel=org.belraro.engine.ui.uicommon.models.monitor.MonitorModel;
using UIPoolGeneralModel=org.belraro.engine.ui.uicommon.models.pools.PoolGeneralModel;
using UIPoolListModel=org.belraro.engine.ui.uicommon.models.pools.PoolListModel;
using UIPoolVmListModel=org.belraro.engine.ui.uicommon.models.pools.PoolVmListModel;
using UIStorageBackupModel=org.belraro.engine.ui.uicommon.models.storage.VmBackupModel;
using UITemplateBackupModel=org.belraro.engine.ui.uicommon.models.storage.TemplateBackupModel;
using UIFcpImportStorageModel=org.belraro.engine.ui.uicommon.models.storage.FcpImportStorageModel;
using UIFcpStorageModel=org.belraro.engine.ui.uicommon.models.storage.FcpStorageModel;
using UIIscsiImportStorageModel=org.belraro.engine.ui.uicommon.models.storage.IscsiImportStorageModel;
using UIIscsiStorageModel=org.belraro.engine.ui.uicommon.models.storage.IscsiStorageModel;
using UILocalStorageModel=org.belraro.engine.ui.uicommon.models.storage.LocalStorageModel;
using UINfsStorageModel=org.belraro.engine.ui.uicommon.models.storage.NfsStorageModel;
using UIStorageDataCenterListModel=org.belraro.engine.ui.uicommon.models.storage.StorageDataCenterListModel;
using UIStorageEventListModel=org.belraro.engine.ui.uicommon.models.storage.StorageEventListModel;
using UIStorageGeneralModel=org.belraro.engine.ui.uicommon.models.storage.StorageGeneralModel;
using UIStorageIsoListModel=org.belraro.engine.ui.uicommon.models.storage.StorageIsoListModel;
using UIStorageListModel=org.belraro.engine.ui.uicommon.models.storage.StorageListModel;
using UIStorageModel=org.belraro.engine.ui.uicommon.models.storage.StorageModel;
using UIStorageTemplateListModel=org.belraro.engine.ui.uicommon.models.storage.StorageTemplateListModel;
using UIStorageVmListModel=org.belraro.engine.ui.uicommon.models.storage.StorageVmListModel;
using UITemplateDiskListModel=org.belraro.engine.ui.uicommon.models.templates.TemplateDiskListModel;
using UITemplateEventListModel=org.belraro.engine.ui.uicommon.models.templates.TemplateEventListModel;
using UITemplateGeneralModel=org.belraro.engine.ui.uicommon.models.templates.TemplateGeneralModel;
using UITemplateInterfaceListModel=org.belraro.engine.ui.uicommon.models.templates.TemplateInterfaceListModel;
using UITemplateListModel=org.belraro.engine.ui.uicommon.models.templates.TemplateListModel;
using UITemplateStorageListModel=org.belraro.engine.ui.uicommon.models.templates.TemplateStorageListModel;
using UITemplateVmListModel=org.belraro.engine.ui.uicommon.models.templates.TemplateVmListModel;
using UITemplateImportInterfaceListModel=org.belraro.engine.ui.uicommon.models.templates.TemplateImportInterfaceListModel;
using UITemplateImportDiskListModel=org.belraro.engine.ui.uicommon.models.templates.TemplateImportDiskListModel;
using UIRoleListModel=org.belraro.engine.ui.uicommon.models.configure.roles_ui.RoleListModel;
using UIBookmarkListModel=org.belraro.engine.ui.uicommon.models.bookmarks.BookmarkListModel;
using UITagListModel=org.belraro.engine.ui.uicommon.models.tags.TagListModel;
using UISystemTreeModel=org.belraro.engine.ui.uicommon.models.SystemTreeModel;
using UIUserEventListModel=org.belraro.engine.ui.uicommon.models.users.UserEventListModel;
using UIUserGeneralModel=org.belraro.engine.ui.uicommon.models.users.UserGeneralModel;
using UIUserGroupListModel=org.belraro.engine.ui.uicommon.models.users.UserGroupListModel;
using UIUserListModel=org.belraro.engine.ui.uicommon.models.users.UserListModel;
using UIUserPermissionListModel=org.belraro.engine.ui.uicommon.models.users.UserPermissionListModel;
using UIUserVmListModel=org.belraro.engine.ui.uicommon.models.users.UserVmListModel;
using UIUserEventNotifierListModel=org.belraro.engine.ui.uicommon.models.users.UserEventNotifierListModel;
using UIPermissionListModel=org.belraro.engine.ui.uicommon.models.configure.PermissionListModel;
using UIRolePermissionListModel=org.belraro.engine.ui.uicommon.models.configure.roles_ui.RolePermissionListModel;
using UISystemPermissionListModel=org.belraro.engine.ui.uicommon.models.configure.SystemPermissionListModel;
using UIHostHooksListModel=org.belraro.engine.ui.uicommon.models.hosts.HostHooksListModel;
using UIVmDiskListModel=org.belraro.engine.ui.uicommon.models.vms.VmDiskListModel;
using UIVmEventListModel=org.belraro.engine.ui.uicommon.models.vms.VmEventListModel;
using UIVmGeneralModel=org.belraro.engine.ui.uicommon.models.vms.VmGeneralModel;
using UIVmInterfaceListModel=org.belraro.engine.ui.uicommon.models.vms.VmInterfaceListModel;
using UIVmListModel=org.belraro.engine.ui.uicommon.models.vms.VmListModel;
using UIVmImportInterfaceListModel=org.belraro.engine.ui.uicommon.models.vms.VmImportInterfaceListModel;
using UIVmImportDiskListModel=org.belraro.engine.ui.uicommon.models.vms.VmImportDiskListModel;
using UIVmSnapshotListModel=org.belraro.engine.ui.uicommon.models.vms.VmSnapshotListModel;
using UIVmAppListModel=org.belraro.engine.ui.uicommon.models.vms.VmAppListModel;

namespace UI.WPFClient
{
	/// <summary>
	/// Picks the view for a view-model in a binding by exact runtime type. A subclass of a listed
	/// model matches no branch and yields null, so each new model type needs its own branch.
	/// </summary>
	public class ModelToViewConverter : IValueConverter
	{
		/// <summary>
		/// Every match is resolved through TypeResolver.Instance, so each view type listed here
		/// must be resolvable there.
		/// </summary>
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// A null model gives no view, for example while the bound property is still unset.
			if (value == null)
			{
				return null;
			}

			// Compared with == on GetType rather than 'is', so no model can match two branches and
			// branch order does not change the result.
			Type objectType = value.GetType();

			if (objectType == typeof(UILoginModel))
			{
				return UICommon.Resolve<LoginView>(TypeResolver.Instance);
			}
			else if (objectType == typeof(UICommonModel))
			{
				return UICommon.Resolve<CommonView>(TypeResolver.Instance);
			}
			else if (objectType == typeof(UIDataCenterListModel))
			{
				return UICommon.Resolve<DataCenterListView>(TypeResolver.Instance);
			}
			else if (objectType == typeof(UIDataCenterClusterListModel))
			{
				return UICommon.Resolve<DataCenterClusterListView>(TypeResolver.Instance);
			}
			else if (objectType == typeof(UIDataCenterStorageListModel))
			{
				return UICommon.Resolve<DataCenterStorageListView>(TypeResolver.Instance);
			}
			else if (objectType == typeof(UIDataCenterEventListModel))
			{
				// The event tabs of data centers, hosts, VMs, templates, users and storage all
				// share the compact EventShortListView. Only the top-level EventListModel gets the
				// full EventListView.
				return UICommon.Resolve<EventShortListView>(TypeResolver.Instance);
			}
			else if (objectType == typeof(UIDataCenterNetworkListModel))
			{
				return UICommon.Resolve<DataCenterNetworkListView>(TypeResolver.Instance);
			}
			else if (objectType == typeof(UIClusterListModel))
			{
				return UICommon.Resolve<ClusterListView>(TypeResolver.Instance);
			}
			else if (objectType == typeof(UIClusterPolicyModel))
			{
				return UICommon.Resolve<ClusterPolicyView>(TypeResolver.Instance);
			}
			else if (objectType == typeof(UIClusterHostListModel))
			{
				return UICommon.Resolve<ClusterHostListView>(TypeResolver.Instance);
			}
			else if (objectType == typeof(UIClusterVmListModel))
			{
				return UICommon.Resolve<ClusterVmListView>(TypeResolver.Instance);
			}
			else if (objectType == typeof(UIClusterNetworkListModel))
			{
				return UICommon.Resolve<ClusterNetworkListView>(TypeResolver.Instance);
			}
			else if (objectType == typeof(UIHostListModel))
			{
				return UICommon.Resolve<HostListView>(TypeResolver.Instance);
			}
			else if (objectType == typeof(UIHostVmListModel))
			{
				return UICommon.Resolve<HostVmListView>(TypeResolver.Instance);
			}
			else if (objectType == typeof(UIHostEventListModel))
			{
				return UICommon.Resolve<EventShortListView>(TypeResolver.Instance);
			}
			else if (objectType == typeof(UIHostGeneralModel))
			{
				return UICommon.Resolve<HostGeneralView>(TypeResolver.Instance);
			}
			else if (objectType == typeof(UIHostInterfaceListModel))
			{
				return UICommon.Resolve<HostInterfaceListView>(TypeResolver.Instance);
			}
			else if (objectType == typeof(UIVmListModel))
			{
				return UICommon.Resolve<VmListView>(TypeResolver.Instance);
			}
			else if (objectType == typeof(UIVmGeneralModel))
			{
				return UICommon.Resolve<VmGeneralView>(TypeResolver.Instance);
			}
			else if (objectType == typeof(UIVmDiskListModel))
			{
				return UICommon.Resolve<VmDiskListView>(TypeResolver.Instance);
			}
			else if(objectType == typeof(UIVmSnapshotListModel))
			{
				return UICommon.Resolve<VmSnapshotListView>(TypeResolver.Instance);
			}
			else if (objectType == typeof(UIVmAppListModel))
			{
				return UICommon.Resolve<VmAppListView>(TypeResolver.Instance);
			}
			else if (objectType == typeof(UIVmEventListModel))
			{
				return UICommon.Resolve<EventShortListView>(TypeResolver.Instance);
			}
			else if (objectType == typeof(UIVmInterfaceListModel))
			{
				return UICommon.Resolve<VmInterfaceListView>(TypeResolver.Instance);
			}
			else if (objectType == typeof(UITemplateListModel))
			{
				return UICommon.Resolve<TemplateListView>(TypeResolver.Instance);
			}
			else if (objectType == typeof(UITemplateGeneralModel))
			{
				return UICommon.Resolve<TemplateGeneralView>(TypeResolver.Instance);
			}
			else if (objectType == typeof(UITemplateDiskListModel))
			{
				return UICommon.Resolve<TemplateDiskListView>(TypeResolver.Instance);
			}
			else if (objectType == typeof(UITemplateEventListModel))
			{
				return UICommon.Resolve<EventShortListView>(TypeResolver.Instance);
			}
			else if (objectType == typeof(UITemplateVmListModel))
			{
				return UICommon.Resolve<TemplateVmListView>(TypeResolver.Instance);
			}
			else if (objectType == typeof(UITemplateInterfaceListModel))
			{
				return UICommon.Resolve<TemplateInterfaceListView>(TypeResolver.Instance);
			}
			else if (objectType == typeof(UITemplateStorageListModel))
			{
				return UICommon.Resolve<TemplateStorageListView>(TypeResolver.Instance);
			}
			else if (objectType == typeof(UIUserListModel))
			{
				return UICommon.Resolve<UserListView>(TypeResolver.Instance);
			}
			else if (objectType == typeof(UIUserGeneralModel))
			{
				return UICommon.Resolve<UserGeneralView>(TypeResolver.Instance);
			}
			else if (objectType == typeof(UIUserPermissionListModel))
			{
				return UICommon.Resolve<UserPermissionListView>(TypeResolver.Instance);
			}
			else if (objectType == typeof(UIUserVmListModel))
			{
				return UICommon.Resolve<UserVmListView>(TypeResolver.Instance);
			}
			else if (objectType == typeof(UIUserEventListModel))
			{
				return UICommon.Resolve<EventShortListView>(TypeResolver.Instance);
			}
			else if (objectType == typeof(UIUserGroupListModel))
			{
				return UICommon.Resolve<UserGroupListView>(TypeResolver.Instance);
			}
			else if (objectType == typeof(UIUserEventNotifierListModel))
			{
				return UICommon.Resolve<UserEventNotifierListView>(TypeResolver.Instance);
			}
			else if (objectType == typeof(UIStorageListModel))
			{
				return UICommon.Resolve<StorageListView>(TypeResolver.Instance);
			}
			else if (objectType == typeof(UIStorageEventListModel))
			{
				return UICommon.Resolve<EventShortListView>(TypeResolver.Instance);
			}
			else if (objectType == typeof(UIStorageGeneralModel))
			{
				return UICommon.Resolve<StorageGeneralView>(TypeResolver.Instance);
			}
			else if (objectType == typeof(UIStorageVmListModel))
			{
				return UICommon.Resolve<StorageVmListView>(TypeResolver.Instance);
			}
			else if (objectType == typeof(UIStorageTemplateListModel))
			{
				return UICommon.Resolve<StorageTemplateListView>(TypeResolver.Instance);
			}
			else if (objectType == typeof(UIStorageDataCenterListModel))
			{
				return UICommon.Resolve<StorageDataCenterListView>(TypeResolver.Instance);
			}
			else if (objectType == typeof(UIStorageIsoListModel))
			{
				return UICommon.Resolve<StorageIsoListView>(TypeResolver.Instance);
			}
			else if (objectType == typeof(UIStorageModel))
			{
				// StorageModel and each storage-type model, including the two import models, need
				// separate branches because matching is by exact type.
				return UICommon.Resolve<StorageView>(TypeResolver.Instance);
			}
			else if (objectType == typeof(UINfsStorageModel))
			{
				return UICommon.Resolve<NfsStorageView>(TypeResolver.Instance);
			}
			else if (objectType == typeof(UIFcpStorageModel))
			{
				return UICommon.Resolve<FcpStorageView>(TypeResolver.Instance);
			}
			else if (objectType == typeof(UIIscsiStorageModel))
			{
				return UICommon.Resolve<IscsiStorageView>(TypeResolver.Instance);
			}
			else if (objectType == typeof(UILocalStorageModel))
			{
				return UICommon.Resolve<LocalStorageView>(TypeResolver.Instance);
			}
			else if (objectType == typeof(UIIscsiImportStorageModel))
			{
				return UICommon.Resolve<IscsiImportStorageView>(TypeResolver.Instance);
			}
			else if (objectType == typeof(UIFcpImportStorageModel))
			{
				return UICommon.Resolve<FcpImportStorageView>(TypeResolver.Instance);
			}
			else if (objectType == typeof(UIStorageBackupModel))
			{
				// The alias UIStorageBackupModel names VmBackupModel, which maps to VmBackupView.
				return UICommon.Resolve<VmBackupView>(TypeResolver.Instance);
			}
			else if (objectType == typeof(UITemplateBackupModel))
			{
				return UICommon.Resolve<TemplateBackupView>(TypeResolver.Instance);
			}
			else if (objectType == typeof(UIPoolListModel))
			{
				return UICommon.Resolve<PoolListView>(TypeResolver.Instance);
			}
			else if (objectType == typeof(UIPoolGeneralModel))
			{
				return UICommon.Resolve<PoolGeneralView>(TypeResolver.Instance);
			}
			else if (objectType == typeof(UIPoolVmListModel))
			{
				return UICommon.Resolve<PoolVmListView>(TypeResolver.Instance);
			}
			else if (objectType == typeof(UIEventListModel))
			{
				return UICommon.Resolve<EventListView>(TypeResolver.Instance);
			}
			else if (objectType == typeof(UIMonitorModel))
			{
				return UICommon.Resolve<MonitorView>(TypeResolver.Instance);
			}
			else if (objectType == typeof(UIRoleListModel))
			{
				return UICommon.Resolve<RoleListView>(TypeResolver.Instance);
			}
			else if (objectType == typeof(UIBookmarkListModel))
			{
				return UICommon.Resolve<BookmarkListView>(TypeResolver.Instance);
			}
			else if (objectType == typeof(UITagListModel))
			{
				return UICommon.Resolve<TagListView>(TypeResolver.Instance);
			}
			else if (objectType == typeof(UISystemTreeModel))
			{
				return UICommon.Resolve<SystemTreeView>(TypeResolver.Instance);
			}
			else if (objectType == typeof(UIPermissionListModel))
			{
				return UICommon.Resolve<PermissionListView>(TypeResolver.Instance);
			}
			else if (objectType == typeof(UIRolePermissionListModel))
			{
				return UICommon.Resolve<RolePermissionListView>(TypeResolver.Instance);
			}
			else if (objectType == typeof(UISystemPermissionListModel))
			{
				return UICommon.Resolve<SystemPermissionListView>(TypeResolver.Instance);
			}
			else if (objectType == typeof(UIHostHooksListModel))
			{
				return UICommon.Resolve<HostHooksListView>(TypeResolver.Instance);
			}

			else if (objectType == typeof(UIVmImportInterfaceListModel))
			{
				// Import disk and interface models map to the same views as in
				// ModelToViewImportConverter, so they look the same through either converter.
				return UICommon.Resolve<VmInterfaceImportListView>(TypeResolver.Instance);
			}
			else if (objectType == typeof(UIVmImportDiskListModel))
			{
				return UICommon.Resolve<VmDiskImportListView>(TypeResolver.Instance);
			}
			else if (objectType == typeof(UITemplateImportDiskListModel))
			{
				return UICommon.Resolve<TemplateDiskImportListView>(TypeResolver.Instance);
			}
			else if (objectType == typeof(UITemplateImportInterfaceListModel))
			{
				return UICommon.Resolve<TemplateInterfaceImportListView>(TypeResolver.Instance);
			}

			// Unlisted types give null, so the bound target shows no view rather than failing.
			return null;
		}

		/// <summary>
		/// One-way only: a binding that writes back through this converter throws.
		/// </summary>
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
