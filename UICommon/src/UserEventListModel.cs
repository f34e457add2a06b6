/*
 * Shows the audit events of one directory user. Setting the DbUser entity, or a change to its name
 * property, reruns the search, which filters events by the user's name and does nothing while no
 * user is set.
 */
using System;
using VdcDAL;
using Unity;
using System.ComponentModel;

namespace UI.Common
{
    public class UserEventListModel : EventListModel
    {
        public DbUser Entity
        {
            get { return base.Entity as DbUser; }
            set { base.Entity = value; }
        }

        public UserEventListModel(IUnityContainer container) : base(container)
        {
        }

        protected override void OnEntityChanged()
        {
            base.OnEntityChanged();
            SearchCommand.Execute();
        }

        protected override void Search()
        {
            // No search runs without a user, so the previous rows stay as they are.
            if (Entity != null)
            {
                SearchString = String.Format("events: usrname={0}", Entity.name);
                base.Search();
            }
        }

        protected override void EntityPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.EntityPropertyChanged(sender, e);
            if (e.PropertyName == "name")
            {
                SearchCommand.Execute();
            }
        }
    }
}
