using System.Data;

namespace VdcDAL
{
    /// <summary>
    /// Constructs the domain object of type <see cref="roles_actions"/>
    /// from an <see cref="IDataReader"/> object.
    /// </summary>
    internal class Getrole_actionsByByrole_idFactory : IDomainObjectFactory<roles_actions>
	{
        #region IDomainObjectCreator<roles_actions> Members

        /// <summary>
        /// Constructs a domain object of the type roles_actions
        /// from an <see cref="IDataReader"/> instance.
        /// </summary>
        /// <param name="reader">
        /// The <see cref="IDataReader"/> instance which serves as the data source to construct.
        /// </param>
        public roles_actions Construct(IDataReader reader)
        {
            //Initialize a roles_actions domain object:
            roles_actions roles_actionsObj = new roles_actions();
            //action_id
            int iAction_id = reader.GetOrdinal("action_id");
            // The int column is cast directly to VdcActionType. Values outside the enum's named
            // members are still accepted by the cast.
            if (!reader.IsDBNull(iAction_id))
                roles_actionsObj.action_id = (VdcCommon.VdcAction.VdcActionType)reader.GetInt32(iAction_id);
            //role_id
            int iRole_id = reader.GetOrdinal("role_id");
            // A NULL role_id leaves the field at the value set by the constructor.
            if (!reader.IsDBNull(iRole_id))
                roles_actionsObj.role_id = reader.GetGuid(iRole_id);

            //Return the constructed domain object:
            return roles_actionsObj;
        }
        #endregion

	}
}
