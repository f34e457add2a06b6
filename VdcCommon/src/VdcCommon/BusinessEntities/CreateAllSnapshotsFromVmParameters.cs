using System;
using System.Collections.Generic;
using System.Linq;



namespace VdcCommon.BusinessEntities
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://service.engine.belraro.org")]
    public class CreateAllSnapshotsFromVmParameters : VmOperationParameterBase {

        private string _descriptionField;

        private string[] disksListJportField;

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public System.Collections.Generic.List<string> DisksList
        {
            get
            {
                return this.DisksListJport.ToList();
            }
            set
            {
                this.DisksListJport = value.ToArray();
            }
        }

        public CreateAllSnapshotsFromVmParameters()
        {
        }

        public CreateAllSnapshotsFromVmParameters(Guid vmId,string description)
            : base(vmId)
        {
            _description = description;
        }



        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public string _description
        {
            get
            {
                return this._descriptionField;
            }
            set
            {
                if ((this._descriptionField != value))
                {
                    this._descriptionField = value;
                    this.RaisePropertyChanged("_description");
                }
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("DisksListJport", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=1)]
        public string[] DisksListJport
        {
            get
            {
                if ((this.disksListJportField == null))
                {
                    return new string[0];
                }
                else
                {
                    return this.disksListJportField;
                }
            }
            set
            {
                if ((this.disksListJportField != value))
                {
                    this.disksListJportField = value;
                    this.RaisePropertyChanged("DisksListJport");
                }
            }
        }
    }
}
