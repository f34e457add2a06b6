using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace VdcCommon.BusinessEntities
{
    [Serializable]
    [XmlType(Namespace = "http://service.engine.ovirt.org")]
    [GeneratedCode("svcutil", "3.0.4506.648")]
    [DesignerCategory("code")]
    public class AddVmPoolWithVmsParameters : VmPoolOperationParameters
    {
        private VM _vmField;
        private int _vmsCountField;
        private int _diskSizeField;

        public AddVmPoolWithVmsParameters()
        {
        }

        public AddVmPoolWithVmsParameters(vm_pools vmPool, VM vm, int count, int diskSize)
             :base(vmPool)
        {
            _vm = vm;
            _vmsCount = count;
            _diskSize = diskSize;
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified, Order = 0)]
        public VM _vm
        {
            get
            {
                return _vmField;
            }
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
        public int _vmsCount
        {
            get
            {
                return _vmsCountField;
            }
            set
            {
                if (_vmsCountField != value)
                {
                    _vmsCountField = value;
                    RaisePropertyChanged("_vmsCount");
                }
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified, Order = 2)]
        public int _diskSize
        {
            get
            {
                return _diskSizeField;
            }
            set
            {
                if (_diskSizeField != value)
                {
                    _diskSizeField = value;
                    RaisePropertyChanged("_diskSize");
                }
            }
        }
    }
}
