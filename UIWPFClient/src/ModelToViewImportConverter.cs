/*
 * Chooses the view for an import screen's model by its exact runtime type and resolves it from
 * TypeResolver.Instance; null and unlisted types give null. Compared with ModelToViewConverter,
 * the general VM and template models get their import views here. The disk, interface and
 * application list models map to the same views in both converters.
 */
using System;

using System.Windows.Data;
using System.Globalization;

using UICommon = Unity.UnityContainerExtensions;

using UI.Common;
using UIVmGeneralModel = UI.Common.VmGeneralModel;
using UIVmImportDiskListModel = UI.Common.VmImportDiskListModel;
using UIVmAppListModel = UI.Common.VmAppListModel;
using UIVmImportInterfaceListModel = UI.Common.VmImportInterfaceListModel;
using UITemplateGeneralModel = UI.Common.TemplateGeneralModel;
using UITemplateImportInterfaceListModel = UI.Common.TemplateImportInterfaceListModel;
using UITemplateImportDiskListModel = UI.Common.TemplateImportDiskListModel;

namespace UI.WPFClient
{
    public class ModelToViewImportConverter : IValueConverter
    {
        /// <summary>The application's container; Shell sets it (the views resolve through TypeResolver.Instance).</summary>
        public static Unity.IUnityContainer Container { get { return TypeResolver.Instance; } set { TypeResolver.Instance = value; } }

        /// <summary>
        /// Uses == on GetType, so a subclass of a listed model gets no view.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return null;
            }

            Type objectType = value.GetType();

            if (objectType == typeof(UIVmGeneralModel))
            {
                return UICommon.Resolve<VmGeneralImportView>(TypeResolver.Instance);
            }
            else if (objectType == typeof(UIVmImportDiskListModel))
            {
                return UICommon.Resolve<VmDiskImportListView>(TypeResolver.Instance);
            }
            else if (objectType == typeof(UIVmAppListModel))
            {
                return UICommon.Resolve<VmAppListView>(TypeResolver.Instance);
            }
            else if (objectType == typeof(UIVmImportInterfaceListModel))
            {
                return UICommon.Resolve<VmInterfaceImportListView>(TypeResolver.Instance);
            }
            else if (objectType == typeof(UITemplateGeneralModel))
            {
                return UICommon.Resolve<TemplateGeneralImportView>(TypeResolver.Instance);
            }
            else if (objectType == typeof(UITemplateImportInterfaceListModel))
            {
                return UICommon.Resolve<TemplateInterfaceImportListView>(TypeResolver.Instance);
            }
            else if (objectType == typeof(UITemplateImportDiskListModel))
            {
                return UICommon.Resolve<TemplateDiskImportListView>(TypeResolver.Instance);
            }

            // An unlisted model shows no view instead of failing.
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
