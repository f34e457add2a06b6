using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace VdcCommon.BusinessEntities
{
    [Serializable]
    [DesignerCategory("code")]
    [XmlInclude(typeof(RemoveVmFromImportExportParamenters))]
    [XmlType(Namespace = "http://service.engine.ovirt.org")]
    [GeneratedCode("svcutil", "3.0.4506.648")]
    public class RemoveVmParameters : VmOperationParameterBase
    {
        private bool forceField;

        #region Constructors
        public RemoveVmParameters()
        {
        }

        public RemoveVmParameters(Guid vmId, bool force)
            : base(vmId)
        {
            Force = force;
        }

        #endregion

        [XmlElement(Form = XmlSchemaForm.Unqualified, Order = 0)]
        public bool Force
        {
            get { return forceField; }
            set
            {
                if (forceField != value)
                {
                    forceField = value;
                    RaisePropertyChanged("Force");
                }
            }
        }
    }
}
