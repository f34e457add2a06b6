using System;
using System.CodeDom.Compiler;
using System.Xml.Serialization;

namespace VdcCommon.BusinessEntities
{
    [Serializable]
    [GeneratedCode("svcutil", "3.0.4506.648")]
    [XmlType(Namespace = "http://service.engine.ovirt.org")]
    public enum ActionGroup
    {
        CREATE_VM,

        DELETE_VM,

        EDIT_VM_PROPERTIES,

        VM_BASIC_OPERATIONS,

        CHANGE_VM_CD,

        MIGRATE_VM,

        CONNECT_TO_VM,

        IMPORT_EXPORT_VM,

        CONFIGURE_VM_NETWORK,

        CONFIGURE_VM_STORAGE,

        MOVE_VM,

        MANIPULATE_VM_SNAPSHOTS,

        CREATE_HOST,

        EDIT_HOST_CONFIGURATION,

        DELETE_HOST,

        MANIPUTLATE_HOST,

        CONFIGURE_HOST_NETWORK,

        CREATE_TEMPLATE,

        EDIT_TEMPLATE_PROPERTIES,

        DELETE_TEMPLATE,

        COPY_TEMPLATE,

        CONFIGURE_TEMPLATE_NETWORK,

        CREATE_VM_POOL,

        EDIT_VM_POOL_CONFIGURATION,

        DELETE_VM_POOL,

        VM_POOL_BASIC_OPERATIONS,

        CREATE_CLUSTER,

        EDIT_CLUSTER_CONFIGURATION,

        DELETE_CLUSTER,

        CONFIGURE_CLUSTER_NETWORK,

        MANIPULATE_USERS,

        MANIPULATE_ROLES,
        MANIPULATE_PERMISSIONS,

        CREATE_STORAGE_DOMAIN,

        EDIT_STORAGE_DOMAIN_CONFIGURATION,

        DELETE_STORAGE_DOMAIN,

        MANIPULATE_STORAGE_DOMAIN,

        CREATE_STORAGE_POOL,

        DELETE_STORAGE_POOL,

        EDIT_STORAGE_POOL_CONFIGURATION,

        CONFIGURE_STORAGE_POOL_NETWORK,

        CONFIGURE_TELVATIX,
    }
}
