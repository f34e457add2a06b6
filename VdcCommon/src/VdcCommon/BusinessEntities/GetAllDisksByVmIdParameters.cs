using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace VdcCommon.BusinessEntities
{
    [Serializable]
    [System.CodeDom.Compiler.GeneratedCode("svcutil", "3.0.4506.648")]
    [DesignerCategory("code")]
    [XmlType(Namespace = "http://service.engine.ovirt.org")]
    public class GetAllDisksByVmIdParameters : VdcQueryParametersBase
    {
        private guid vmIdField;

        public GetAllDisksByVmIdParameters()
        {
        }

        public GetAllDisksByVmIdParameters(Guid vmId)
        {
            this.VmId = (guid)vmId;
        }

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 0)]
        public guid VmId
        {
            get { return this.vmIdField; }
            set
            {
                if ((nguid)this.vmIdField != (nguid)value)
                {
                    this.vmIdField = value;
                    this.RaisePropertyChanged("VmId");
                }
            }
        }
    }
    
}
