/*
 * Defines query parameter classes for multilevel administration lookups by AD element id,
 * permission id, role id or role name. Each class stores its single key in a data member with a
 * private setter. The base class reports LIST_IQUERYABLE as the returned data type for any query
 * type. Every subclass overrides this to report UNDEFINED, so the base answer applies only to
 * base-class instances.
 */
using System;
using System.Runtime.Serialization;

namespace VdcCommon.VdcQueries
{
    [DataContract]
    public class MultilevelAdministrationsQueriesParameters : VdcQueryParametersBase
    {
        /// <summary>
        /// queryType is ignored, and the same value is returned for every query type.
        /// </summary>
        public override RegisterableQueryReturnDataType GetReturnedDataTypeByVdcQueryType(VdcQueryType queryType)
        {
            return RegisterableQueryReturnDataType.LIST_IQUERYABLE;
        }

        /// <summary>
        /// Lets the base class be created with no key.
        /// </summary>
        public MultilevelAdministrationsQueriesParameters()
        {
        }
    }

    [DataContract]
    public class MultilevelAdministrationByAdElementIdParameters : MultilevelAdministrationsQueriesParameters
    {
        public MultilevelAdministrationByAdElementIdParameters(Guid adElementId)
        {
            AdElementId = adElementId;
        }

        [DataMember]
        public Guid AdElementId { get; private set; }

        /// <summary>
        /// Replaces the base LIST_IQUERYABLE answer with UNDEFINED, whatever queryType is.
        /// </summary>
        public override RegisterableQueryReturnDataType GetReturnedDataTypeByVdcQueryType(VdcQueryType queryType)
        {
            return RegisterableQueryReturnDataType.UNDEFINED;
        }
    }

    [DataContract]
    public class MultilevelAdministrationByPermissionIdParameters : MultilevelAdministrationsQueriesParameters
    {
        [DataMember]
        public Guid PermissionId { get; private set; }

        public MultilevelAdministrationByPermissionIdParameters(Guid permissionId)
        {
            PermissionId = permissionId;
        }

        /// <summary>
        /// Same override as the other subclasses: UNDEFINED regardless of queryType.
        /// </summary>
        public override RegisterableQueryReturnDataType GetReturnedDataTypeByVdcQueryType(VdcQueryType queryType)
        {
            return RegisterableQueryReturnDataType.UNDEFINED;
        }
    }

    [DataContract]
    public class MultilevelAdministrationByRoleIdParameters : MultilevelAdministrationsQueriesParameters
    {
        [DataMember]
        public Guid RoleId { get; private set; }

        public MultilevelAdministrationByRoleIdParameters(Guid roleId)
        {
            RoleId = roleId;
        }

        public override RegisterableQueryReturnDataType GetReturnedDataTypeByVdcQueryType(VdcQueryType queryType)
        {
            return RegisterableQueryReturnDataType.UNDEFINED;
        }
    }

    [DataContract]
    public class MultilevelAdministrationByRoleNameParameters : MultilevelAdministrationsQueriesParameters
    {
        [DataMember]
        public string RoleName { get; private set; }

        /// <summary>
        /// The name is stored as given, including null or empty.
        /// </summary>
        public MultilevelAdministrationByRoleNameParameters(string roleName)
        {
            RoleName = roleName;
        }


        public override RegisterableQueryReturnDataType GetReturnedDataTypeByVdcQueryType(VdcQueryType queryType)
        {
            return RegisterableQueryReturnDataType.UNDEFINED;
        }
    }
}
