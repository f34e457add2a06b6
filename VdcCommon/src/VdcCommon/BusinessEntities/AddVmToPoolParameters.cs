using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace VdcCommon.BusinessEntities
{
    [Serializable]
    [DesignerCategory("code")]
    [GeneratedCode("svcutil", "3.0.4506.648")]
    [XmlType(Namespace = "http://service.engine.ovirt.org")]
    public class AddVmToPoolParameters :VmPoolParametersBase
    {
        private guid vmIdField;

        public AddVmToPoolParameters()
        {
        }

        public AddVmToPoolParameters(Guid vmPoolId, Guid vmId) : base(vmPoolId)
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
