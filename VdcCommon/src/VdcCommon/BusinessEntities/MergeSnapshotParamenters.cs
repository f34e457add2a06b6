using System;
using System.Xml.Serialization;

namespace VdcCommon.BusinessEntities
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.engine.belraro.org")]
    public class MergeSnapshotParamenters : VmOperationParameterBase
    {
        
        private guid _sourceVmSnapshotIdField;
        
        private nguid _destVmSnapshotIdField;

        public MergeSnapshotParamenters()
        {
        }

        public MergeSnapshotParamenters(Guid sourceVmSnapshotId, Guid? destVmSnapshotId, Guid vmGuid)
            : base(vmGuid)
        {
            _sourceVmSnapshotId = (guid)sourceVmSnapshotId;
            _destVmSnapshotId = (nguid)destVmSnapshotId;
        }

        [XmlElement(Order = 0, Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public guid _sourceVmSnapshotId
        {
            get
            {
                return this._sourceVmSnapshotIdField;
            }
            set
            {
                if (((nguid)this._sourceVmSnapshotIdField != (nguid)value))
                {
                    this._sourceVmSnapshotIdField = value;
                    this.RaisePropertyChanged("_sourceVmSnapshotId");
                }
            }
        }
        
        [XmlElement(Order=1, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public nguid _destVmSnapshotId {
            get {
                return this._destVmSnapshotIdField;
            }
            set {
                if ((this._destVmSnapshotIdField != value)) {
                    this._destVmSnapshotIdField = value;
                    this.RaisePropertyChanged("_destVmSnapshotId");
                }
            }
        }
    }
}
