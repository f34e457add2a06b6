using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace VdcCommon.BusinessEntities
{
    [Serializable]
    [GeneratedCode("svcutil", "3.0.4506.648")]
    [DesignerCategory("code")]
    [XmlType(Namespace = "http://service.engine.ovirt.org")]
    [XmlInclude(typeof(AddVmPoolWithVmsParameters))]
    public class VmPoolOperationParameters : VmPoolParametersBase
    {
        private vm_pools _vmPoolField;

        public VmPoolOperationParameters()
        {
        }

        public VmPoolOperationParameters(vm_pools vm_pools)
            : base((Guid)vm_pools.vm_pool_id)
        {
            vm_pools.vm_pool_description = vm_pools.vm_pool_description ?? String.Empty;
            _vmPool = vm_pools;
        }
        
        [XmlElement(Form = XmlSchemaForm.Unqualified, Order = 0)]
        public vm_pools _vmPool
        {
            get
            {
                return _vmPoolField;
            }
            set
            {
                if (!object.ReferenceEquals(_vmPoolField, value))
                {
                    _vmPoolField = value;
                    RaisePropertyChanged("_vmPool");
                }
            }
        }
    }
}
