using System;
using System.Collections.Generic;
using System.Linq;



namespace VdcCommon.BusinessEntities
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://service.engine.belraro.org")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AddSANStorageDomainParameters))]
    public class StorageDomainManagementParameter : StorageDomainParametersBase
    {

        private storage_domain_static storageDomainField;

        public StorageDomainManagementParameter()
        {
        }

        public StorageDomainManagementParameter(storage_domain_static storageDomain)
            : base(storageDomain.Id)
        {
            this.StorageDomain = storageDomain;
            this.VdsId = Guid.Empty;
        }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public storage_domain_static StorageDomain
        {
            get
            {
                return this.storageDomainField;
            }
            set
            {
                if ((object.ReferenceEquals(this.storageDomainField, value) != true))
                {
                    this.storageDomainField = value;
                    this.RaisePropertyChanged("StorageDomain");
                }
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://service.engine.belraro.org")]
    public class AddSANStorageDomainParameters : StorageDomainManagementParameter
    {

        private string[] lunIdsJportField;

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public System.Collections.Generic.List<string> LunIds
        {
            get
            {
                return this.LunIdsJport.ToList();
            }
            set
            {
                this.LunIdsJport = value.ToArray();
            }
        }

        public AddSANStorageDomainParameters()
        {
        }

        public AddSANStorageDomainParameters(storage_domain_static storageDomain)
            : base(storageDomain)
        {
        }
        

        [System.Xml.Serialization.XmlElementAttribute("LunIdsJport", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public string[] LunIdsJport
        {
            get
            {
                if ((this.lunIdsJportField == null))
                {
                    return new string[0];
                }
                else
                {
                    return this.lunIdsJportField;
                }
            }
            set
            {
                if ((this.lunIdsJportField != value))
                {
                    this.lunIdsJportField = value;
                    this.RaisePropertyChanged("LunIdsJport");
                }
            }
        }
    }
}
