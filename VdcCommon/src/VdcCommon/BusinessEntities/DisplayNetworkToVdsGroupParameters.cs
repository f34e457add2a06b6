namespace VdcCommon.BusinessEntities
{
    using System;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.engine.example")]
    public class DisplayNetworkToVdsGroupParameters : VdsGroupOperationParameters {
        
        private network networkField;
        
        private bool _is_displayField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public network Network {
            get {
                return this.networkField;
            }
            set {
                if ((object.ReferenceEquals(this.networkField, value) != true)) {
                    this.networkField = value;
                    this.RaisePropertyChanged("Network");
                }
            }
        }

        public DisplayNetworkToVdsGroupParameters() : base() {
        }

        public DisplayNetworkToVdsGroupParameters(VDSGroup group, network net, bool is_display)
            :
            base(group)
        {
            this.Network = net;
            this._is_display = is_display;
        }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=1)]
        public bool _is_display {
            get {
                return this._is_displayField;
            }
            set {
                if ((this._is_displayField.Equals(value) != true)) {
                    this._is_displayField = value;
                    this.RaisePropertyChanged("_is_display");
                }
            }
        }
    }

}
