using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace VdcCommon.BusinessEntities
{
    [Serializable]
    [GeneratedCode("svcutil", "3.0.4506.648")]
    [XmlInclude(typeof(MigrateVmToServerParameters))]
    [DesignerCategory("code")]
    [XmlType(Namespace = "http://service.engine.ovirt.org")]
    [XmlInclude(typeof(PowerClientMigrateOnConnectCheckParameters))]
    public class MigrateVmParameters : VmOperationParameterBase
    {
        private bool forceMigrationForNonMigratableVMField;

        public MigrateVmParameters()
        {
        }

        public MigrateVmParameters(bool forceMigrationForNonMigrableVM, Guid vmId)
            : base(vmId)
        {
            forceMigrationForNonMigratableVM = forceMigrationForNonMigrableVM;
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified, Order = 0)]
        public bool forceMigrationForNonMigratableVM
        {
            get { return forceMigrationForNonMigratableVMField; }
            set
            {
                if (forceMigrationForNonMigratableVMField != value)
                {
                    forceMigrationForNonMigratableVMField = value;
                    RaisePropertyChanged("forceMigrationForNonMigratableVM");
                }
            }
        }
    }

    [Serializable]
    [XmlType(Namespace = "http://service.engine.ovirt.org")]
    [DesignerCategory("code")]
    [GeneratedCode("svcutil", "3.0.4506.648")]
    public class MigrateVmToServerParameters : MigrateVmParameters
    {
        private guid vdsIdField;

        public MigrateVmToServerParameters()
        {
        }

        public MigrateVmToServerParameters(bool forceMigration, Guid vmId, Guid serverId)
            : base(forceMigration, vmId)
        {
            VdsId = serverId;
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified, Order = 0)]
        public guid VdsId
        {
            get { return vdsIdField; }
            set
            {
                if ((nguid)vdsIdField != (nguid)value)
                {
                    vdsIdField = value;
                    RaisePropertyChanged("VdsId");
                }
            }
        }
    }
}
