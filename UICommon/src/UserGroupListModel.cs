/*
 * Shows a user's AD groups by splitting DbUser.groups on '/'; for example, "a/b" gives the items
 * "a" and "b". When the entity becomes null, Items keeps its previous value.
 */
using Unity;
using VdcDAL;

namespace UI.Common
{
    public class UserGroupListModel : ListModel
    {
        public new DbUser Entity
        {
            get { return base.Entity as DbUser; }
            set { base.Entity = value; }
        }

        public UserGroupListModel(IUnityContainer container) : base(container)
        {
            Title = "AD Groups";
        }

        protected override void OnEntityChanged()
        {
            base.OnEntityChanged();
            if (Entity != null)
            {
                Items = Entity != null ? Entity.groups.Split('/') : null;
            }
        }
    }
}
