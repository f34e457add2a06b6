using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace VdcCommon.BusinessEntities
{
    [Serializable]
    [DesignerCategory("code")]
    [XmlType(Namespace = "http://service.engine.ovirt.org")]
    [GeneratedCode("svcutil", "3.0.4506.648")]
    public class ChangeDiskCommandParameters : VmOperationParameterBase
    {
        private string _cdImagePathField;

        #region Constructors

        public ChangeDiskCommandParameters()
        {
        }

        public ChangeDiskCommandParameters(Guid vmId, String cdImagePath)
            : base(vmId)
        {
            _cdImagePath = cdImagePath;
        }

        #endregion

        [XmlElement(Form = XmlSchemaForm.Unqualified, Order = 0)]
        public string _cdImagePath
        {
            get { return _cdImagePathField; }
            set
            {
                if (_cdImagePathField != value)
                {
                    _cdImagePathField = value;
                    RaisePropertyChanged("_cdImagePath");
                }
            }
        }
    }
}
