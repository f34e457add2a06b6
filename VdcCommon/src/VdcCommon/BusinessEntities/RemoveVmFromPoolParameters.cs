using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace VdcCommon.BusinessEntities
{
    [Serializable]
    [DesignerCategory("code")]
    [XmlType(Namespace = "http://service.engine.ovirt.org")]
    [GeneratedCode("svcutil", "3.0.4506.648")]
    public class RemoveVmFromPoolParameters : VmPoolParametersBase
    {
        private guid vmIdField;

        public RemoveVmFromPoolParameters()
        {
        }

        public RemoveVmFromPoolParameters (Guid vmId) : base(Guid.Empty)
        {
            VmId = (guid)vmId;
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified, Order = 0)]
        public guid VmId
        {
            get
            {
                return vmIdField;
            }
            set
            {
                if ((nguid)vmIdField != (nguid)value)
                {
                    vmIdField = value;
                    RaisePropertyChanged("VmId");
                }
            }
        }
    }
}
