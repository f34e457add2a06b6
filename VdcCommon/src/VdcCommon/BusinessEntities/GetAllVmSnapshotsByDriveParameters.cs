using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace VdcCommon.BusinessEntities
{
    [Serializable]
    [System.CodeDom.Compiler.GeneratedCode("svcutil", "3.0.4506.648")]
    [XmlType(Namespace = "http://service.engine.ovirt.org")]
    [DesignerCategory("code")]
    public class GetAllVmSnapshotsByDriveParameters : VdcQueryParametersBase
    {
        private guid idField;
        private string driveField;

        public GetAllVmSnapshotsByDriveParameters()
        {
        }

        public GetAllVmSnapshotsByDriveParameters(Guid id, string drive)
        {
            this.Id = (guid)id;
            this.Drive = drive;
        }

        public override RegisterableQueryReturnDataType GetReturnedDataTypeByVdcQueryType(VdcQueryType queryType)
        {
            return RegisterableQueryReturnDataType.UNDEFINED;
        }

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 0)]
        public guid Id
        {
            get { return this.idField; }
            set
            {
                if ((nguid)this.idField != (nguid)value)
                {
                    this.idField = value;
                    this.RaisePropertyChanged("Id");
                }
            }
        }

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 1)]
        public string Drive
        {
            get { return this.driveField; }
            set
            {
                if (this.driveField != value)
                {
                    this.driveField = value;
                    this.RaisePropertyChanged("Drive");
                }
            }
        }
    }
}
