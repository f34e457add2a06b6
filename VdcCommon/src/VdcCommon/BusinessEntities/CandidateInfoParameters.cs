using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Xml.Serialization;

#pragma warning disable 108
#pragma warning disable 114

namespace VdcCommon.BusinessEntities {

    [GeneratedCode("svcutil", "3.0.4506.648")]
    [Serializable]
    [DesignerCategory("code")]
    [XmlType(Namespace = "http://service.engine.ovirt.org")]
    public class CandidateInfoParameters : GetImportCandidatesQueryParameters {
        
        private string CandidateIdOrNameField;
        
        private bool IsNameField;
        
        public CandidateInfoParameters() {
        }
        
        public CandidateInfoParameters(string candidateIdOrName, bool isName, string path, ImportCandidateSourceEnum candidateSource, ImportCandidateTypeEnum candidateType) : 
                base(path, candidateSource, candidateType) {
            this.CandidateIdOrName = candidateIdOrName;
            this.IsName = isName;
        }
        
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public string CandidateIdOrName {
            get {
                return this.CandidateIdOrNameField;
            }
            set {
                if (this.CandidateIdOrNameField != value) {
                    this.CandidateIdOrNameField = value;
                    this.RaisePropertyChanged("CandidateIdOrName");
                }
            }
        }
        
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=1)]
        public bool IsName {
            get {
                return this.IsNameField;
            }
            set {
                if ((this.IsNameField.Equals(value) != true)) {
                    this.IsNameField = value;
                    this.RaisePropertyChanged("IsName");
                }
            }
        }
        public override RegisterableQueryReturnDataType GetReturnedDataTypeByVdcQueryType(VdcQueryType queryType) {
            return RegisterableQueryReturnDataType.UNDEFINED;
        }
    }
}
