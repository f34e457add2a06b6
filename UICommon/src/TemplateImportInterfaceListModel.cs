/*
 * Lists the network interfaces of a template being imported, whose Entity is a pair of template
 * and disk list. Items come from the template's Interfaces, and Search is overridden to do
 * nothing, so no query runs.
 */
using Unity;
using System.Collections.Generic;
using VdcDAL;

namespace UI.Common
{
    public class TemplateImportInterfaceListModel : TemplateInterfaceListModel
    {
        KeyValuePair<VmTemplate, List<DiskImage>>? EntityStronglyTyped
        {
            // The as cast yields null when Entity is not that pair type, which leaves Items null.
            get { return Entity as KeyValuePair<VmTemplate, List<DiskImage>>?; }
        }

        public TemplateImportInterfaceListModel(IUnityContainer container) : base(container)
        {
        }

        protected override void OnEntityChanged()
        {
            base.OnEntityChanged();
            Items = EntityStronglyTyped != null ? EntityStronglyTyped.Value.Key.Interfaces : null;
        }

        protected override void Search()
        {

        }



       
    }
}
