using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace VdcCommon.BusinessEntities
{
    [Serializable]
    [XmlInclude(typeof(VmPoolSimpleUserParameters))]
    [XmlInclude(typeof(AddVmToPoolParameters))]
    [GeneratedCode("svcutil", "3.0.4506.648")]
    [DesignerCategory("code")]
    [XmlType(Namespace = "http://service.engine.ovirt.org")]
    [XmlInclude(typeof(UpdateUserVmPoolParameters))]
    [XmlInclude(typeof(AddVmPoolWithVmsParameters))]
    [XmlInclude(typeof(VmPoolUserParameters))]
    [XmlInclude(typeof(AttachUserToTimeLeasedPoolParameters))]
    [XmlInclude(typeof(DetachUserFromTimeLeasedPoolParameters))]
    [XmlInclude(typeof(VmPoolOperationParameters))]
    [XmlInclude(typeof(RemoveVmFromPoolParameters))]
    public class VmPoolParametersBase : VdcActionParametersBase
    {
        private nguid _vmPoolIdField;
        private guid storageDomainIdField;

        public VmPoolParametersBase()
        {
        }

        public VmPoolParametersBase(Guid vmPoolId)
        {
            _vmPoolId = (nguid)new Guid?(vmPoolId);
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified, Order = 0)]
        public nguid _vmPoolId
        {
            get
            {
                return _vmPoolIdField;
            }
            set
            {
                if (_vmPoolIdField != value)
                {
                    _vmPoolIdField = value;
                    RaisePropertyChanged("_vmPoolId");
                }
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified, Order = 1)]
        public guid StorageDomainId
        {
            get
            {
                return storageDomainIdField;
            }
            set
            {
                if ((nguid)storageDomainIdField != (nguid)value)
                {
                    storageDomainIdField = value;
                    RaisePropertyChanged("StorageDomainId");
                }
            }
        }
    }
}
