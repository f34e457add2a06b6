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
    public class GetAllImportCandidatesQueryParameters : VdcQueryParametersBase {
        
        private string PathField;
        
        private ImportCandidateTypeEnum CandidateTypeField;
        
        private bool CandidateTypeFieldSpecified;
        
        public GetAllImportCandidatesQueryParameters() {
        }
        
        public GetAllImportCandidatesQueryParameters(string path, ImportCandidateTypeEnum candidateType) {
            this.Path = path;
            this.CandidateType = candidateType;
        }
        
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public string Path {
            get {
                return this.PathField;
            }
            set {
                if (this.PathField != value) {
                    this.PathField = value;
                    this.RaisePropertyChanged("Path");
                }
            }
        }
        
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=1)]
        public ImportCandidateTypeEnum CandidateType {
            get {
                return this.CandidateTypeField;
            }
            set {
                if ((this.CandidateTypeField.Equals(value) != true)) {
                    this.CandidateTypeField = value;
                    this.RaisePropertyChanged("CandidateType");
                }
                this.CandidateTypeFieldSpecified = true;
            }
        }
        
        [XmlIgnore]
        public bool CandidateTypeSpecified {
            get {
                return this.CandidateTypeFieldSpecified;
            }
            set {
                if ((this.CandidateTypeFieldSpecified.Equals(value) != true)) {
                    this.CandidateTypeFieldSpecified = value;
                    this.RaisePropertyChanged("CandidateTypeSpecified");
                }
            }
        }
        
        public override RegisterableQueryReturnDataType GetReturnedDataTypeByVdcQueryType(VdcQueryType queryType) {
            return RegisterableQueryReturnDataType.UNDEFINED;
        }
    }
}
