using System;
using System.Xml.Serialization;

namespace VdcCommon.BusinessEntities
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.engine.belraro.org")]
    public class AddImageFromImportParameters : AddImageFromScratchParameters {
        
        private string candidateIDField;
        
        private string pathField;
        
        private ImportCandidateSourceEnum sourceField;
        
        private bool sourceFieldSpecified;
        
        private bool forceField;

        public AddImageFromImportParameters() {
        }

        public AddImageFromImportParameters(Guid imageId, Guid vmTemplateId, DiskImageBase diskInfo, string candidateID, string path, ImportCandidateSourceEnum source, bool force)
                : base(imageId, vmTemplateId, diskInfo) {
            this.CandidateID = candidateID;
            this.Path = path;
            this.Source = source;
            this.Force = force;
        }

        [XmlElement(Order=0, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CandidateID {
            get {
                return this.candidateIDField;
            }
            set {
                if ((this.candidateIDField != value)) {
                    this.candidateIDField = value;
                    this.RaisePropertyChanged("CandidateID");
                }
            }
        }
        
        [XmlElement(Order=1, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Path {
            get {
                return this.pathField;
            }
            set {
                if ((this.pathField != value)) {
                    this.pathField = value;
                    this.RaisePropertyChanged("Path");
                }
            }
        }
        
        [XmlElement(Order=2, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ImportCandidateSourceEnum Source {
            get {
                return this.sourceField;
            }
            set {
                if ((this.sourceField.Equals(value) != true)) {
                    this.sourceField = value;
                    this.RaisePropertyChanged("Source");
                }
                this.sourceFieldSpecified = true;
            }
        }
        
        [XmlIgnore()]
        public bool SourceSpecified {
            get {
                return this.sourceFieldSpecified;
            }
            set {
                if ((this.sourceFieldSpecified.Equals(value) != true)) {
                    this.sourceFieldSpecified = value;
                    this.RaisePropertyChanged("SourceSpecified");
                }
            }
        }
        
        [XmlElement(Order=3, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool Force {
            get {
                return this.forceField;
            }
            set {
                if ((this.forceField.Equals(value) != true)) {
                    this.forceField = value;
                    this.RaisePropertyChanged("Force");
                }
            }
        }
    }
}
