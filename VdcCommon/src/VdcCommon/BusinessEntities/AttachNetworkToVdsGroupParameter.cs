namespace VdcCommon.BusinessEntities
{
    using System;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://service.engine.example")]
    public class AttachNetworkToVdsGroupParameter : VdsGroupOperationParameters
    {

        private network networkField;

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 0)]
        public network Network
        {
            get
            {
                return this.networkField;
            }
            set
            {
                if ((object.ReferenceEquals(this.networkField, value) != true))
                {
                    this.networkField = value;
                    this.RaisePropertyChanged("Network");
                }
            }
        }

        public AttachNetworkToVdsGroupParameter() : base()
        {
        }

        public AttachNetworkToVdsGroupParameter(VDSGroup group, network net) : base(group)
        {
            this.Network = net;
        }
    }

}
