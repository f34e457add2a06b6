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
    public class AttachUserToTimeLeasedPoolParameters : VmPoolUserParameters
    {
        private time_lease_vm_pool_map _userPoolMapField;

        public AttachUserToTimeLeasedPoolParameters()
        {
        }

        public AttachUserToTimeLeasedPoolParameters(Guid vmPoolId, VdcUser user, time_lease_vm_pool_map map)
            : base(vmPoolId, user, false)
        {
            _userPoolMap = map;
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified, Order = 0)]
        public time_lease_vm_pool_map _userPoolMap
        {
            get
            {
                return _userPoolMapField;
            }
            set
            {
                if (!object.ReferenceEquals(_userPoolMapField, value))
                {
                    _userPoolMapField = value;
                    RaisePropertyChanged("_userPoolMap");
                }
            }
        }
    }
}
