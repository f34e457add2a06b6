/*
 * Lists a VM's applications as sorted items, rebuilt when the entity is replaced or when its
 * app_list property changes.
 */
using System.ComponentModel;
using System.Linq;
using Unity;
using VdcDAL;

namespace UI.Common
{
    public class VmAppListModel : ListModel
    {
        #region Properties

        public new VM Entity
        {
            // Yields null when the base entity is not a VM.
            get { return base.Entity as VM; }
            set { base.Entity = value; }
        }

        #endregion

        public VmAppListModel(IUnityContainer container)
            : base(container)
        {
            Title = "Applications";
        }

        protected override void EntityPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.EntityPropertyChanged(sender, e);

            if (e.PropertyName == "app_list")
            {
                UpdateAppList();
            }
        }

        protected override void OnEntityChanged()
        {
            base.OnEntityChanged();
            UpdateAppList();
        }

        private void UpdateAppList()
        {
            // Splits on commas without trimming, so "b, a" sorts to " a", "b"; no VM or no list
            // leaves Items null.
            Items = Entity != null && Entity.app_list != null ?
                Entity.app_list.Split(',').OrderBy(a => a)
                : null;
        }
    }
}
