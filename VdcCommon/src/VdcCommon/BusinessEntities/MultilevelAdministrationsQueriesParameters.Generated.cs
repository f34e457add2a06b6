using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.ServiceModel;


namespace VdcCommon.BusinessEntities
{
    #region MultilevelAdministrationByPermissionIdParameters

    [Serializable]
    [DesignerCategory("code")]
    [XmlType(Namespace = "http://service.engine.ovirt.org")]
    [GeneratedCode("svcutil", "3.0.4506.648")]
    public class MultilevelAdministrationByPermissionIdParameters : MultilevelAdministrationsQueriesParameters
    {
        private guid permissionIdField;

        public MultilevelAdministrationByPermissionIdParameters()
        {
        }

        public MultilevelAdministrationByPermissionIdParameters(Guid permissionId)
        {
            PermissionId = permissionId;

        }

        [XmlElement(Form = XmlSchemaForm.Unqualified, Order = 0)]
        public guid PermissionId
        {
            get { return permissionIdField; }
            set
            {
                if (permissionIdField != value)
                {
                    permissionIdField = value;
                    RaisePropertyChanged("PermissionId");
                }
            }
        }

    }

    #endregion

    #region MultilevelAdministrationByRoleIdParameters

    [Serializable]
    [XmlType(Namespace = "http://service.engine.ovirt.org")]
    [GeneratedCode("svcutil", "3.0.4506.648")]
    [DesignerCategory("code")]
    public class MultilevelAdministrationByRoleIdParameters : MultilevelAdministrationsQueriesParameters
    {
        private guid roleIdField;

        public MultilevelAdministrationByRoleIdParameters()
        {
        }

        public MultilevelAdministrationByRoleIdParameters(Guid roleId)
        {
            RoleId = roleId;

        }

        [XmlElement(Form = XmlSchemaForm.Unqualified, Order = 0)]
        public guid RoleId
        {
            get { return roleIdField; }
            set
            {
                if (roleIdField != value)
                {
                    roleIdField = value;
                    RaisePropertyChanged("RoleId");
                }
            }
        }
    }
    #endregion

    #region MultilevelAdministrationByRoleNameParameters

    [Serializable]
    [XmlType(Namespace = "http://service.engine.ovirt.org")]
    [DesignerCategory("code")]
    [GeneratedCode("svcutil", "3.0.4506.648")]
    public class MultilevelAdministrationByRoleNameParameters : MultilevelAdministrationsQueriesParameters
    {
        private string roleNameField;

        public MultilevelAdministrationByRoleNameParameters()
        {
        }

        public MultilevelAdministrationByRoleNameParameters(string roleName)
        {
            RoleName = roleName;
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified, Order = 0)]
        public string RoleName
        {
            get { return roleNameField; }
            set
            {
                if (roleNameField != value)
                {
                    roleNameField = value;
                    RaisePropertyChanged("RoleName");
                }
            }
        }

    }

    #endregion
}
