using System;
using System.Xml.Serialization;

namespace VdcCommon.BusinessEntities
{
    [XmlInclude(typeof(CreateCloneOfTemplateParameters))]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.engine.belraro.org")]
    public class CreateSnapshotFromTemplateParameters : ImagesActionsParametersBase
    {
        
        private guid vmIdField;

        public CreateSnapshotFromTemplateParameters()
        {
        }

        public CreateSnapshotFromTemplateParameters(Guid imageId, Guid vmId)
            : base(imageId)
        {
            this.VmId = (guid)vmId;
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=0, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public guid VmId
        {
            get
            {
                return this.vmIdField;
            }
            set
            {
                if (((nguid)this.vmIdField != (nguid)value))
                {
                    this.vmIdField = value;
                    this.RaisePropertyChanged("VmId");
                }
            }
        }
    }
}
