using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Xml.Serialization;

namespace VdcCommon.BusinessEntities
{
    [Serializable]
    [System.CodeDom.Compiler.GeneratedCode("svcutil", "3.0.4506.648")]
    [DesignerCategory("code")]
    [XmlType(Namespace = "http://service.engine.ovirt.org")]
    public class GetTasksStatusesByTasksIDsParameters : VdcQueryParametersBase
    {
        private guid[] taskIDsGuidArrayField;

        public GetTasksStatusesByTasksIDsParameters()
        {
        }

        public GetTasksStatusesByTasksIDsParameters(List<Guid> tasksIDs)
        {
            this.TaskIDs = tasksIDs.ToArray();
        }

        [XmlIgnore]
        public Guid[] TaskIDs
        {
            get { return MyExtensions.GuidArray(this.TaskIDsGuidArray); }
            set { this.TaskIDsGuidArray = MyExtensions.GuidArray(value); }
        }

        [XmlElement("TaskIDsGuidArray", Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 0)]
        public guid[] TaskIDsGuidArray
        {
            get
            {
                if (this.taskIDsGuidArrayField == null)
                {
                    return new guid[0];
                }
                return this.taskIDsGuidArrayField;
            }
            set
            {
                if (this.taskIDsGuidArrayField != value)
                {
                    this.taskIDsGuidArrayField = value;
                    this.RaisePropertyChanged("TaskIDsGuidArray");
                }
            }
        }
    }
}
