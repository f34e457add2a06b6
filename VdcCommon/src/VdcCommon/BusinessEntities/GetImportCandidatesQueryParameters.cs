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
    [XmlInclude(typeof(CandidateInfoParameters))]
    public class GetImportCandidatesQueryParameters : VdcQueryParametersBase {
        
        private string PathField;
        
        private ImportCandidateSourceEnum CandidateSourceField;
        
        private bool CandidateSourceFieldSpecified;
        
        private ImportCandidateTypeEnum CandidateTypeField;
        
        private bool CandidateTypeFieldSpecified;
        
        public GetImportCandidatesQueryParameters() {
        }
        
        public GetImportCandidatesQueryParameters(string path, ImportCandidateSourceEnum candidateSource, ImportCandidateTypeEnum candidateType) {
            this.Path = path;
            this.CandidateSource = candidateSource;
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
        public ImportCandidateSourceEnum CandidateSource {
            get {
                return this.CandidateSourceField;
            }
            set {
                if ((this.CandidateSourceField.Equals(value) != true)) {
                    this.CandidateSourceField = value;
                    this.RaisePropertyChanged("CandidateSource");
                }
                this.CandidateSourceFieldSpecified = true;
            }
        }
        
        [XmlIgnore]
        public bool CandidateSourceSpecified {
            get {
                return this.CandidateSourceFieldSpecified;
            }
            set {
                if ((this.CandidateSourceFieldSpecified.Equals(value) != true)) {
                    this.CandidateSourceFieldSpecified = value;
                    this.RaisePropertyChanged("CandidateSourceSpecified");
                }
            }
        }
        
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=2)]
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
