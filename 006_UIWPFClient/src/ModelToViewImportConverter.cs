using System;

using System.Windows.Data;
using System.Globalization;

using UICommon = org.belraro.engine.ui.uicommon.Extensions;

using org.belraro.engine.ui.uicommon;
using UIVmGeneralModel = org.belraro.engine.ui.uicommon.models.vms.VmGeneralModel;
using UIVmImportDiskListModel = org.belraro.engine.ui.uicommon.models.vms.VmImportDiskListModel;
using UIVmAppListModel = org.belraro.engine.ui.uicommon.models.vms.VmAppListModel;
using UIVmImportInterfaceListModel = org.belraro.engine.ui.uicommon.models.vms.VmImportInterfaceListModel;
using UITemplateGeneralModel = org.belraro.engine.ui.uicommon.models.templates.TemplateGeneralModel;
using UITemplateImportInterfaceListModel = org.belraro.engine.ui.uicommon.models.templates.TemplateImportInterfaceListModel;
using UITemplateImportDiskListModel = org.belraro.engine.ui.uicommon.models.templates.TemplateImportDiskListModel;

namespace UI.WPFClient
{
    /// <summary>
    /// Counterpart for import screens. Here VmGeneralModel and TemplateGeneralModel map to the
    /// import general views, while ModelToViewConverter maps them to VmGeneralView and
    /// TemplateGeneralView. The converter a binding names therefore decides which view appears.
    /// Types not listed here, such as event or snapshot models, give null.
    /// </summary>
    public class ModelToViewImportConverter : IValueConverter
    {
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

            return null;
        }

        /// <summary>
        /// One-way only, like ModelToViewConverter.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
