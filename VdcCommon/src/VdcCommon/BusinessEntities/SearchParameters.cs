namespace VdcCommon.BusinessEntities {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.telvatix.pririvia.com")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class SearchParameters : VdcQueryParametersBase {
        
        private string searchPatternField;
        
        private SearchType searchTypeValueField;
        
        private int maxCountField;

        private long searchFromField;

        private bool caseSensitiveField;
        
        public SearchParameters(string searchPattern, SearchType searchType) : 
                this() {
            this.SearchTypeValue = searchType;
            this.SearchPattern = searchPattern;
        }
        
        public SearchParameters() {
            this.maxCountField = -1;
            this.searchFromField = 0;
            this.caseSensitiveField = true;
        }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public string SearchPattern {
            get {
                return this.searchPatternField;
            }
            set {
                if ((this.searchPatternField != value)) {
                    this.searchPatternField = value;
                    this.RaisePropertyChanged("SearchPattern");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=1)]
        public SearchType SearchTypeValue {
            get {
                return this.searchTypeValueField;
            }
            set {
                if ((this.searchTypeValueField.Equals(value) != true)) {
                    this.searchTypeValueField = value;
                    this.RaisePropertyChanged("SearchTypeValue");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=2)]
        public int MaxCount {
            get {
                return this.maxCountField;
            }
            set {
                if ((this.maxCountField.Equals(value) != true)) {
                    this.maxCountField = value;
                    this.RaisePropertyChanged("MaxCount");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=3)]
        public long SearchFrom {
            get {
                return this.searchFromField;
            }
            set {
                if ((this.searchFromField.Equals(value) != true)) {
                    this.searchFromField = value;
                    this.RaisePropertyChanged("SearchFrom");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=4)]
        public bool CaseSensitive {
            get {
                return this.caseSensitiveField;
            }
            set {
                if ((this.caseSensitiveField.Equals(value) != true)) {
                    this.caseSensitiveField = value;
                    this.RaisePropertyChanged("CaseSensitive");
                }
            }
        }
    }
}
