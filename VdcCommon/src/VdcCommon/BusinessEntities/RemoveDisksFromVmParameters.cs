namespace VdcCommon.BusinessEntities
{
    using System;
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Xml.Schema;
    using System.Xml.Serialization;

    [GeneratedCode("svcutil", "3.0.4506.648"), Serializable, DesignerCategory("code"), XmlType(Namespace="http://service.engine.belraro.org")]
    public class RemoveDisksFromVmParameters : VmOperationParameterBase
    {
        private guid[] imageIdsField;

        public RemoveDisksFromVmParameters()
        {
        }

        public RemoveDisksFromVmParameters(Guid vmId, List<Guid> imageIds) : base(vmId)
        {
            this.ImageIds = (from a in imageIds select (guid)a).ToArray<guid>();
        }

        [XmlElement("ImageIds", Order=0, Form=XmlSchemaForm.Unqualified)]
        public guid[] ImageIds
        {
            get
            {
                if (this.imageIdsField == null)
                {
                    return new guid[0];
                }
                return this.imageIdsField;
            }
            set
            {
                if (!object.ReferenceEquals(this.imageIdsField, value))
                {
                    this.imageIdsField = value;
                    this.RaisePropertyChanged("ImageIds");
                }
            }
        }
    }
}
