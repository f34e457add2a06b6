using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace VdcCommon.BusinessEntities
{
    [Serializable]
    [GeneratedCode("svcutil", "3.0.4506.648")]
    [XmlType(Namespace = "http://service.engine.ovirt.org")]
    [DesignerCategory("code")]
    public class SetVmTicketParameters : VmOperationParameterBase
    {
        private string _ticketField;
        private int _validTimeField;
        private string _clientIpField;

        #region Constructors

        public SetVmTicketParameters()
        {
        }

        public SetVmTicketParameters(Guid vmId, string ticket, int validTime)
            : base(vmId)
        {
            this._ticket = ticket;
            this._validTime = validTime;
        }

        #endregion

        [XmlElement(Form = XmlSchemaForm.Unqualified, Order = 0)]
        public string _ticket
        {
            get { return _ticketField; }
            set
            {
                if (_ticketField != value)
                {
                    _ticketField = value;
                    RaisePropertyChanged("_ticket");
                }
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified, Order = 1)]
        public int _validTime
        {
            get { return _validTimeField; }
            set
            {
                if (_validTimeField != value)
                {
                    _validTimeField = value;
                    RaisePropertyChanged("_validTime");
                }
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified, Order = 2)]
        public string _clientIp
        {
            get { return _clientIpField; }
            set
            {
                if (_clientIpField != value)
                {
                    _clientIpField = value;
                    RaisePropertyChanged("_clientIp");
                }
            }
        }
    }
}
