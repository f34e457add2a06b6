using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace VdcCommon.BusinessEntities
{
    /// <summary>
    /// Holds parameters needed to remove VM from import/export
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://service.engine.ovirt.org")]
    [GeneratedCode("svcutil", "3.0.4506.648")]
    [DesignerCategory("code")]
    public class RemoveVmFromImportExportParamenters
        : RemoveVmParameters
    {
        private VM _vmField;
        private guid storageDomainIdField;
        private guid storagePoolIdField;

        public RemoveVmFromImportExportParamenters(VM vm, Guid storageDomainId, Guid storagePoolId)
            : base(vm.vm_guid, false)
        {
            _vm = vm;
            StorageDomainId = storageDomainId;
            StoragePoolId = storagePoolId;
        }

        public RemoveVmFromImportExportParamenters()
        {
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified, Order = 0)]
        public VM _vm
        {
            get { return _vmField; }
            set
            {
                if (_vmField != value)
                {
                    _vmField = value;
                    RaisePropertyChanged("_vm");
                }
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified, Order = 1)]
        public guid StorageDomainId
        {
            get { return storageDomainIdField; }
            set
            {
                if ((nguid)storageDomainIdField != (nguid)value)
                {
                    storageDomainIdField = value;
                    RaisePropertyChanged("StorageDomainId");
                }
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified, Order = 2)]
        public guid StoragePoolId
        {
            get { return storagePoolIdField; }
            set
            {
                if ((nguid)storagePoolIdField != (nguid)value)
                {
                    storagePoolIdField = value;
                    RaisePropertyChanged("StoragePoolId");
                }
            }
        }
    }
}
