using System;

using System.Windows.Data;
using System.Globalization;

using UICommon = Unity.UnityContainerExtensions;

using UI.Common;
using UI.WPFClient.Views.Bookmarks;
using UIClusterHostListModel=UI.Common.ClusterHostListModel;
using UIClusterListModel=UI.Common.ClusterListModel;
using UIClusterNetworkListModel=UI.Common.ClusterNetworkListModel;
using UIClusterPolicyModel=UI.Common.ClusterPolicyModel;
using UIClusterVmListModel=UI.Common.ClusterVmListModel;
using UIDataCenterClusterListModel=UI.Common.DataCenterClusterListModel;
using UIDataCenterEventListModel=UI.Common.DataCenterEventListModel;
using UIDataCenterListModel=UI.Common.DataCenterListModel;
using UIDataCenterNetworkListModel=UI.Common.DataCenterNetworkListModel;
using UIDataCenterStorageListModel=UI.Common.DataCenterStorageListModel;
using UIEventListModel=UI.Common.EventListModel;
using UIHostEventListModel=UI.Common.HostEventListModel;
using UIHostGeneralModel=UI.Common.HostGeneralModel;
using UIHostInterfaceListModel=UI.Common.HostInterfaceListModel;
using UIHostListModel=UI.Common.HostListModel;
using UIHostVmListModel=UI.Common.HostVmListModel;
using UILoginModel=UI.Common.LoginModel;
using UICommonModel=UI.Common.CommonModel;
using UIMonitorModel=UI.Common.MonitorModel;
using UIPoolGeneralModel=UI.Common.PoolGeneralModel;
using UIPoolListModel=UI.Common.PoolListModel;
using UIPoolVmListModel=UI.Common.PoolVmListModel;
using UIStorageBackupModel=UI.Common.VmBackupModel;
using UITemplateBackupModel=UI.Common.TemplateBackupModel;
// (build) UICOMMON_MODELS_OF_006: the models of these branches (FcpImportStorageModel, IscsiImportStorageModel, LocalStorageModel, StorageIsoListModel, TemplateStorageListModel, SystemTreeModel, PermissionListModel, RolePermissionListModel, SystemPermissionListModel, HostHooksListModel) stand in no part (024 holds none of them), nor do their views; the branches are kept and compiled only with that symbol.
#if UICOMMON_MODELS_OF_006
using UIFcpImportStorageModel=UI.Common.FcpImportStorageModel;
#endif
using UIFcpStorageModel=UI.Common.FcpStorageModel;
#if UICOMMON_MODELS_OF_006
using UIIscsiImportStorageModel=UI.Common.IscsiImportStorageModel;
#endif
using UIIscsiStorageModel=UI.Common.IscsiStorageModel;
#if UICOMMON_MODELS_OF_006
using UILocalStorageModel=UI.Common.LocalStorageModel;
#endif
using UINfsStorageModel=UI.Common.NfsStorageModel;
using UIStorageDataCenterListModel=UI.Common.StorageDataCenterListModel;
using UIStorageEventListModel=UI.Common.StorageEventListModel;
using UIStorageGeneralModel=UI.Common.StorageGeneralModel;
#if UICOMMON_MODELS_OF_006
using UIStorageIsoListModel=UI.Common.StorageIsoListModel;
#endif
using UIStorageListModel=UI.Common.StorageListModel;
using UIStorageModel=UI.Common.StorageModel;
using UIStorageTemplateListModel=UI.Common.StorageTemplateListModel;
using UIStorageVmListModel=UI.Common.StorageVmListModel;
using UITemplateDiskListModel=UI.Common.TemplateDiskListModel;
using UITemplateEventListModel=UI.Common.TemplateEventListModel;
using UITemplateGeneralModel=UI.Common.TemplateGeneralModel;
using UITemplateInterfaceListModel=UI.Common.TemplateInterfaceListModel;
using UITemplateListModel=UI.Common.TemplateListModel;
#if UICOMMON_MODELS_OF_006
using UITemplateStorageListModel=UI.Common.TemplateStorageListModel;
#endif
using UITemplateVmListModel=UI.Common.TemplateVmListModel;
using UITemplateImportInterfaceListModel=UI.Common.TemplateImportInterfaceListModel;
using UITemplateImportDiskListModel=UI.Common.TemplateImportDiskListModel;
using UIRoleListModel=UI.Common.RoleListModel;
using UIBookmarkListModel=UI.Common.BookmarkListModel;
using UITagListModel=UI.Common.TagListModel;
#if UICOMMON_MODELS_OF_006
using UISystemTreeModel=UI.Common.SystemTreeModel;
#endif
using UIUserEventListModel=UI.Common.UserEventListModel;
using UIUserGeneralModel=UI.Common.UserGeneralModel;
using UIUserGroupListModel=UI.Common.UserGroupListModel;
using UIUserListModel=UI.Common.UserListModel;
using UIUserPermissionListModel=UI.Common.UserPermissionListModel;
using UIUserVmListModel=UI.Common.UserVmListModel;
using UIUserEventNotifierListModel=UI.Common.UserEventNotifierListModel;
#if UICOMMON_MODELS_OF_006
using UIPermissionListModel=UI.Common.PermissionListModel;
#endif
#if UICOMMON_MODELS_OF_006
using UIRolePermissionListModel=UI.Common.RolePermissionListModel;
#endif
#if UICOMMON_MODELS_OF_006
using UISystemPermissionListModel=UI.Common.SystemPermissionListModel;
#endif
#if UICOMMON_MODELS_OF_006
using UIHostHooksListModel=UI.Common.HostHooksListModel;
#endif
using UIVmDiskListModel=UI.Common.VmDiskListModel;
using UIVmEventListModel=UI.Common.VmEventListModel;
using UIVmGeneralModel=UI.Common.VmGeneralModel;
using UIVmInterfaceListModel=UI.Common.VmInterfaceListModel;
using UIVmListModel=UI.Common.VmListModel;
using UIVmImportInterfaceListModel=UI.Common.VmImportInterfaceListModel;
using UIVmImportDiskListModel=UI.Common.VmImportDiskListModel;
using UIVmSnapshotListModel=UI.Common.VmSnapshotListModel;
using UIVmAppListModel=UI.Common.VmAppListModel;

namespace UI.WPFClient
{
	/// <summary>
	/// Picks the view for a view-model in a binding by exact runtime type. A subclass of a listed
	/// model matches no branch and yields null, so each new model type needs its own branch.
	/// </summary>
	public class ModelToViewConverter : IValueConverter
	{
		/// <summary>The application's container; Shell sets it (the views resolve through TypeResolver.Instance).</summary>
		public static Unity.IUnityContainer Container { get { return TypeResolver.Instance; } set { TypeResolver.Instance = value; } }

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
#if UICOMMON_MODELS_OF_006
			else if (objectType == typeof(UITemplateStorageListModel))
			{
				return UICommon.Resolve<TemplateStorageListView>(TypeResolver.Instance);
			}
#endif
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
#if UICOMMON_MODELS_OF_006
			else if (objectType == typeof(UIStorageIsoListModel))
			{
				return UICommon.Resolve<StorageIsoListView>(TypeResolver.Instance);
			}
#endif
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
#if UICOMMON_MODELS_OF_006
			else if (objectType == typeof(UILocalStorageModel))
			{
				return UICommon.Resolve<LocalStorageView>(TypeResolver.Instance);
			}
#endif
#if UICOMMON_MODELS_OF_006
			else if (objectType == typeof(UIIscsiImportStorageModel))
			{
				return UICommon.Resolve<IscsiImportStorageView>(TypeResolver.Instance);
			}
#endif
#if UICOMMON_MODELS_OF_006
			else if (objectType == typeof(UIFcpImportStorageModel))
			{
				return UICommon.Resolve<FcpImportStorageView>(TypeResolver.Instance);
			}
#endif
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
#if UICOMMON_MODELS_OF_006
			else if (objectType == typeof(UISystemTreeModel))
			{
				return UICommon.Resolve<SystemTreeView>(TypeResolver.Instance);
			}
#endif
#if UICOMMON_MODELS_OF_006
			else if (objectType == typeof(UIPermissionListModel))
			{
				return UICommon.Resolve<PermissionListView>(TypeResolver.Instance);
			}
#endif
#if UICOMMON_MODELS_OF_006
			else if (objectType == typeof(UIRolePermissionListModel))
			{
				return UICommon.Resolve<RolePermissionListView>(TypeResolver.Instance);
			}
#endif
#if UICOMMON_MODELS_OF_006
			else if (objectType == typeof(UISystemPermissionListModel))
			{
				return UICommon.Resolve<SystemPermissionListView>(TypeResolver.Instance);
			}
#endif
#if UICOMMON_MODELS_OF_006
			else if (objectType == typeof(UIHostHooksListModel))
			{
				return UICommon.Resolve<HostHooksListView>(TypeResolver.Instance);
			}
#endif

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
