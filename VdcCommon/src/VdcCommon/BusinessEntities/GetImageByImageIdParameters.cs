using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace VdcCommon.BusinessEntities
{
    [Serializable]
    [System.CodeDom.Compiler.GeneratedCode("svcutil", "3.0.4506.648")]
    [XmlType(Namespace = "http://service.engine.ovirt.org")]
    [DesignerCategory("code")]
    public class GetImageByImageIdParameters : VdcQueryParametersBase
    {
        private guid imageIdField;

        public GetImageByImageIdParameters()
        {
        }

        public GetImageByImageIdParameters(Guid imageId)
        {
            this.ImageId = (guid)imageId;
        }

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 0)]
        public guid ImageId
        {
            get { return this.imageIdField; }
            set
            {
                if ((nguid)this.imageIdField != (nguid)value)
                {
                    this.imageIdField = value;
                    this.RaisePropertyChanged("ImageId");
                }
            }
        }
    }
    
}
