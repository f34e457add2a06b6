using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace VdcCommon.BusinessEntities
{
    [Serializable]
    [XmlType(Namespace = "http://service.engine.ovirt.org")]
    [GeneratedCode("svcutil", "3.0.4506.648")]
    [DesignerCategory("code")]
    public class GetVmsRunningOnVDSParameters : VdcQueryParametersBase
    {
        private guid idField;

        #region Constructors

        public GetVmsRunningOnVDSParameters()
        {
        }

        public GetVmsRunningOnVDSParameters(Guid id)
        {
            Id = id;
        }

        #endregion

        [XmlElement(Form = XmlSchemaForm.Unqualified, Order = 0)]
        public guid Id
        {
            get { return idField; }
            set
            {
                if ((nguid)idField != (nguid)value)
                {
                    idField = value;
                    RaisePropertyChanged("Id");
                }
            }
        }
    }
}
