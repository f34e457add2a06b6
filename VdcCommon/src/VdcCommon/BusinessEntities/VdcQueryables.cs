namespace VdcCommon.BusinessEntities {
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.telvatix.pririvia.com")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class ListIVdcQueryableUpdatedData : object, IRegisterQueryUpdatedData {
        
        private ListIVdcQueryableUpdatedDataEntry[] addedField;
        
        private valueObjectPair faultedField;
        
        private object[] removedField;
        
        private ListIVdcQueryableUpdatedDataEntry1[] updatedField;
        
        public ListIVdcQueryableUpdatedData() {
        }

        public ListIVdcQueryableUpdatedData(ListIVdcQueryableUpdatedData l) {
            added = l.added;
            removed = l.removed;
            updated = l.updated;
            faulted = l.faulted;
        }

        [XmlIgnoreAttribute()]
        public Dictionary<object, IVdcQueryable> Added {
            get {
                if (added == null) {
                    return new Dictionary<object, IVdcQueryable>();
                }
                return added.ToDictionary(n=>n.key, n=>n.value);
            }
        }

        [XmlIgnoreAttribute()]
        public List<object> Removed {
            get {
                if (removed == null) {
                    return new List<object>();
                }
                return removed.ToList();
            }
        }

        [XmlIgnoreAttribute()]
        public Dictionary<object, IVdcQueryable> Updated {
            get {
                if (updated == null) {
                    return new Dictionary<object, IVdcQueryable>();
                }
                return updated.ToDictionary(n=>n.key, n=>n.value);
            }
        }

        [XmlIgnoreAttribute()]
        public KeyValuePair<VdcActionType, VdcFault> Faulted {
            get {
                if (faulted == null) {
                    return new KeyValuePair<VdcActionType, VdcFault>();
                }
                return new KeyValuePair<VdcActionType, VdcFault>((VdcActionType)faulted.key, (VdcFault)faulted.value);
            }
        }

        [System.Xml.Serialization.XmlArrayItemAttribute("entry", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public ListIVdcQueryableUpdatedDataEntry[] added {
            get {
                if ((this.addedField == null)) {
                    return new ListIVdcQueryableUpdatedDataEntry[0];
                }
                else {
                    return this.addedField;
                }
            }
            set {
                if ((object.ReferenceEquals(this.addedField, value) != true)) {
                    this.addedField = value;
                    this.RaisePropertyChanged("added");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=1)]
        public valueObjectPair faulted {
            get {
                return this.faultedField;
            }
            set {
                if ((object.ReferenceEquals(this.faultedField, value) != true)) {
                    this.faultedField = value;
                    this.RaisePropertyChanged("faulted");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("removed", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true, Order=2)]
        public object[] removed {
            get {
                if ((this.removedField == null)) {
                    return new object[0];
                }
                else {
                    return this.removedField;
                }
            }
            set {
                if ((object.ReferenceEquals(this.removedField, value) != true)) {
                    this.removedField = value;
                    this.RaisePropertyChanged("removed");
                }
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=3)]
        [System.Xml.Serialization.XmlArrayItemAttribute("entry", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        public ListIVdcQueryableUpdatedDataEntry1[] updated {
            get {
                if ((this.updatedField == null)) {
                    return new ListIVdcQueryableUpdatedDataEntry1[0];
                }
                else {
                    return this.updatedField;
                }
            }
            set {
                if ((object.ReferenceEquals(this.updatedField, value) != true)) {
                    this.updatedField = value;
                    this.RaisePropertyChanged("updated");
                }
            }
        }
    }

    public class valueObjectEnumerableList : valueObject, System.Collections.IEnumerable {
        
        private System.Collections.Generic.List<object> listField;
        
        public valueObjectEnumerableList(object[] l) {
            if (l == null) {
                listField = new System.Collections.Generic.List<object>();
                return;
            }
            listField = l.ToList();
        }
        
        public System.Collections.Generic.List<object> list {
            get {
                return this.listField;
            }
        }
        
        public System.Collections.IEnumerator GetEnumerator() {
            return this.listField.GetEnumerator();
        }
    }
    
    public class valueObjectEnumerableMap : valueObject, System.Collections.IEnumerable {
        
        private System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<object, object>> valuePairsField;
        
        public valueObjectEnumerableMap(valueObjectPair[] l) {
            if (l == null) {
                valuePairsField = new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<object, object>>();
                return;
            }
            valuePairsField = l.Select(n => new System.Collections.Generic.KeyValuePair<object, object>(n.key, n.value)).ToList();
        }
        
        public System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<object, object>> valuePairs {
            get {
                return this.valuePairsField;
            }
        }

        public static implicit operator valueObjectEnumerableMap(valueObjectMap map) {
            if (map == null) {
                return new valueObjectEnumerableMap(new valueObjectPair[]{});
            }
            else {
                return new valueObjectEnumerableMap(map.valuePairs);
            }
        }

        public System.Collections.IEnumerator GetEnumerator() {
            return this.valuePairsField.GetEnumerator();
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.engine.ovirt.org")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(LicenseReturnValue))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SearchReturnValue))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(GetAllVmSnapshotsByDriveQueryReturnValue))]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class VdcQueryReturnValue : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string exceptionStringField;
        
        private valueObject returnValueWrapperField;
        
        private bool succeededField;
        
        public valueObject ReturnValue {
            get {
                if (ReturnValueWrapper is valueObjectList) {
                    ReturnValueWrapper = new valueObjectEnumerableList(((valueObjectList)ReturnValueWrapper).list);
                }
                else if (ReturnValueWrapper is valueObjectMap) {
                    ReturnValueWrapper = new valueObjectEnumerableMap(((valueObjectMap)ReturnValueWrapper).valuePairs);
                }
                else if (ReturnValueWrapper is valueObjectSingle && ((valueObjectSingle)ReturnValueWrapper).value == null) {
                    ReturnValueWrapper = null;
                }
                return ReturnValueWrapper;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public string ExceptionString {
            get {
                return this.exceptionStringField;
            }
            set {
                if ((this.exceptionStringField != value)) {
                    this.exceptionStringField = value;
                    this.RaisePropertyChanged("ExceptionString");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=1)]
        public valueObject ReturnValueWrapper {
            get {
                return this.returnValueWrapperField;
            }
            set {
                if ((object.ReferenceEquals(this.returnValueWrapperField, value) != true)) {
                    this.returnValueWrapperField = value;
                    this.RaisePropertyChanged("ReturnValueWrapper");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=2)]
        public bool Succeeded {
            get {
                return this.succeededField;
            }
            set {
                if ((this.succeededField.Equals(value) != true)) {
                    this.succeededField = value;
                    this.RaisePropertyChanged("Succeeded");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.engine.ovirt.org")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class UIQueryReturnValue : object, System.ComponentModel.INotifyPropertyChanged {
        
        private valueObject returnValueWrapperField;
        
        private bool succeededField;
        
        public valueObject ReturnValue {
            get {
                if (ReturnValueWrapper is valueObjectList) {
                    ReturnValueWrapper = new valueObjectEnumerableList(((valueObjectList)ReturnValueWrapper).list);
                }
                else if (ReturnValueWrapper is valueObjectMap) {
                    ReturnValueWrapper = new valueObjectEnumerableMap(((valueObjectMap)ReturnValueWrapper).valuePairs);
                }
                else if (ReturnValueWrapper is valueObjectSingle && ((valueObjectSingle)ReturnValueWrapper).value == null) {
                    ReturnValueWrapper = null;
                }
                return ReturnValueWrapper;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public valueObject ReturnValueWrapper {
            get {
                return this.returnValueWrapperField;
            }
            set {
                if ((object.ReferenceEquals(this.returnValueWrapperField, value) != true)) {
                    this.returnValueWrapperField = value;
                    this.RaisePropertyChanged("ReturnValueWrapper");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=1)]
        public bool Succeeded {
            get {
                return this.succeededField;
            }
            set {
                if ((this.succeededField.Equals(value) != true)) {
                    this.succeededField = value;
                    this.RaisePropertyChanged("Succeeded");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
